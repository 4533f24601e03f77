/*
 * Turns small integer indices and enum values into Resources-relative paths for audio clips, then
 * hands each path to a ResourcesLibrary loader. Every path is built at compile time from
 * RESOURCE_DIR plus nested folder constants, so SoundLib.UI reads from "Sounds/UI/" and
 * SoundLib.Game from folders under "Sounds/Game/". Each lookup is a switch: a known key picks a
 * fixed file name. An unknown key skips the loader, logs an error when
 * ProjectValues.AllowDebugging is set, and returns a newly constructed AudioClip instead of null.
 * UI clips go through GetWithCache, while background music and card clips go through
 * GetWithLateLoad.
 */
using UnityEngine;

/// <summary>
/// Classe para Manipulação de sons
/// </summary>
public class SoundLib : ResourcesLibrary
{
    /// <summary>
    /// Root folder shared by every path in both nested classes; UIAUDIOS and GAMEAUDIOS are both
    /// concatenated from it, so changing it moves all lookups at once.
    /// </summary>
    public const string RESOURCE_DIR = "Sounds/";

    #region UI
    /// <summary>
    /// UI Sounds lib.
    /// </summary>
    public class UI
    {
        /// <summary>
        /// Evaluates to "Sounds/UI/". Button and notification clips both live in this one folder,
        /// so the two methods below can resolve to the same file.
        /// </summary>
        public const string UIAUDIOS = RESOURCE_DIR + "UI/";

        /// <summary>
        /// Returns the button sound for the given index.
        /// </summary>
        /// <returns>The button sound.</returns>
        /// <param name="index">Index.</param>
        public static AudioClip ButtonSound(int index)
        {
            // Needs no initial value: every case assigns it and the default returns before it is
            // read, which the compiler's definite-assignment check enforces.
            string audio;
            // Only indices 1 to 6, 11, 13, 15, 16, 17, 22, 23 and 24 are matched. For example,
            // ButtonSound(3) builds "Sounds/UI/INT 03", while ButtonSound(7) falls to the default
            // even though 7 is a valid notification index.
            switch (index)
            {
                case 1:
                    audio = UIAUDIOS + "INT 01";
                    break;
                case 2:
                    audio = UIAUDIOS + "INT 02";
                    break;
                case 3:
                    audio = UIAUDIOS + "INT 03";
                    break;
                case 4:
                    audio = UIAUDIOS + "INT 04";
                    break;
                case 5:
                    audio = UIAUDIOS + "INT 05";
                    break;
                case 6:
                    audio = UIAUDIOS + "INT 06";
                    break;
                case 11:
                    audio = UIAUDIOS + "INT 11";
                    break;
                case 13:
                    audio = UIAUDIOS + "INT 13";
                    break;
                case 15:
                    audio = UIAUDIOS + "INT 15";
                    break;
                case 16:
                    audio = UIAUDIOS + "INT 16";
                    break;
                case 17:
                    audio = UIAUDIOS + "INT 17";
                    break;
                case 22:
                    audio = UIAUDIOS + "INT 22";
                    break;
                case 23:
                    audio = UIAUDIOS + "INT 23";
                    break;
                case 24:
                    audio = UIAUDIOS + "INT 24";
                    break;
                default:
                    // The error is logged only when debugging is allowed. In either case the
                    // caller gets a constructed clip, not null, so a caller that tests the result
                    // for null will not detect a missing sound this way.
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogError("Related sound not found. Index: " + index);
                    }
                    return new AudioClip();
            }
            // Reached only from a matched case, so audio always holds a full path here.
            return ResourcesLibrary.GetWithCache<AudioClip>(audio);
        }

        /// <summary>
        /// Returns the notification sound for the given index.
        /// </summary>
        /// <returns>The notification sound.</returns>
        /// <param name="index">Index.</param>
        public static AudioClip NotificationSound(int index)
        {
            // Initialised to empty, unlike ButtonSound, but that value never reaches the loader:
            // every case overwrites it and the default returns first.
            string audio = string.Empty;
            // Matched indices are 7, 8, 10, 11, 18, 21, 27 and 29. Index 11 is also matched by
            // ButtonSound and resolves to the same "Sounds/UI/INT 11" path there.
            switch (index)
            {
                case 7:
                    audio = UIAUDIOS + "INT 07";
                    break;
                case 8:
                    audio = UIAUDIOS + "INT 08";
                    break;
                case 10:
                    audio = UIAUDIOS + "INT 10";
                    break;
                case 11:
                    audio = UIAUDIOS + "INT 11";
                    break;
                case 18:
                    audio = UIAUDIOS + "INT 18";
                    break;
                case 21:
                    audio = UIAUDIOS + "INT 21";
                    break;
                case 27:
                    audio = UIAUDIOS + "INT 27";
                    break;
                case 29:
                    audio = UIAUDIOS + "INT 29";
                    break;
                default:
                    // Same fallback as ButtonSound: an optional log, then a new AudioClip rather
                    // than null.
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogError("Related sound not found. Index: " + index);
                    }
                    return new AudioClip();
            }
            return ResourcesLibrary.GetWithCache<AudioClip>(audio);
        }

    }
    #endregion

    #region GAME
    /// <summary>
    /// Game Sounds lib.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Evaluates to "Sounds/Game/". The constants below nest from it, so GAMEAUDIO_CARDS is
        /// "Sounds/Game/Cards/" and each faction folder adds one more segment, for example
        /// "Sounds/Game/Cards/Magos/".
        /// </summary>
        public const string GAMEAUDIOS = RESOURCE_DIR + "Game/";
        public const string GAMEAUDIO_BGM = GAMEAUDIOS + "BGM/";
        public const string GAMEAUDIO_CARDS = GAMEAUDIOS + "Cards/";
        /// <summary>
        /// Each faction folder below serves one block of ten card IDs in OnSummon and OnAbility.
        /// </summary>
        public const string GAMEAUDIO_GUERREROS = GAMEAUDIO_CARDS + "Guerreros/";
        public const string GAMEAUDIO_MAGOS = GAMEAUDIO_CARDS + "Magos/";
        public const string GAMEAUDIO_DRAGONES = GAMEAUDIO_CARDS + "Dragones/";
        public const string GAMEAUDIO_SOLDADOS = GAMEAUDIO_CARDS + "Soldados/";
        public const string GAMEAUDIO_BARBAROS = GAMEAUDIO_CARDS + "Barbaros/";
        public const string GAMEAUDIO_CABALLEROS = GAMEAUDIO_CARDS + "Caballeros/";


        /// <summary>
        /// Lista de cancoes de fundo.
        /// </summary>
        /// <param name="bgmNum"></param>
        /// <returns></returns>
        public static AudioClip GetBGM(EnumTracklist bgmNum)
        {
            // Set to null only for EnumTracklist.NONE; that null is what lets the method return
            // null below instead of loading anything.
            string EFFECT;
            // Each named track maps to one file in GAMEAUDIO_BGM; EnumTracklist.Duelo, for
            // example, becomes "Sounds/Game/BGM/Tema 5".
            switch (bgmNum)
            {
                case EnumTracklist.NONE:
                    EFFECT = null;
                    break;
                case EnumTracklist.MenuPrincipal:
                    EFFECT = GAMEAUDIO_BGM + "Tema 1 - Menu Principal";
                    break;
                case EnumTracklist.EntrenamientoCanalizacion:
                    EFFECT = GAMEAUDIO_BGM + "Tema 2 - Entrenamiento y Canalizacion";
                    break;
                case EnumTracklist.Aventura:
                    EFFECT = GAMEAUDIO_BGM + "Tema 3 - Aventura";
                    break;
                case EnumTracklist.IntroHayden:
                    EFFECT = GAMEAUDIO_BGM + "Tema 4 - Hayden Crane";
                    break;
                case EnumTracklist.Duelo:
                    EFFECT = GAMEAUDIO_BGM + "Tema 5";
                    break;
                case EnumTracklist.G_AmunetSira:
                    EFFECT = GAMEAUDIO_BGM + "Amunet Sira";
                    break;
                case EnumTracklist.G_MaoAnXi:
                    EFFECT = GAMEAUDIO_BGM + "Mao An Xi";
                    break;
                case EnumTracklist.G_FerdinandoFabbri:
                    EFFECT = GAMEAUDIO_BGM + "Ferdinando Fabbri";
                    break;
                case EnumTracklist.G_NorisAndreev:
                    EFFECT = GAMEAUDIO_BGM + "Noris Andreev";
                    break;
                case EnumTracklist.G_AlyssaPorter:
                    EFFECT = GAMEAUDIO_BGM + "Alyssa Porter";
                    break;
                case EnumTracklist.G_FinalHayden:
                    EFFECT = GAMEAUDIO_BGM + "Hayden Crane";
                    break;
                // Reached for any enum value not listed above, including integers cast to
                // EnumTracklist that match no member. Unlike NONE, this path yields a new
                // AudioClip rather than null.
                default:
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogError("Related sound not found. BgNum: " + bgmNum);
                    }
                    return new AudioClip();
            }

            // Two kinds of empty result leave this method: null for NONE, and a constructed clip
            // for unmatched values. Callers must handle both.
            if (EFFECT != null)
            {
                // Unqualified call, resolved through the enclosing SoundLib to the inherited
                // ResourcesLibrary.GetWithLateLoad. This is the same loader that OnSummon names
                // explicitly.
                return GetWithLateLoad<AudioClip>(EFFECT);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Retorna o som da carta referente ao seu ID
        /// </summary>
        /// <param name="cardID">Card ID</param>
        /// <returns>AudioClip.</returns>
        public static AudioClip OnSummon(int cardID)
        {
            // Every matched case assigns this before the single return, so no initial value is
            // needed.
            string EFFECT;
            // Card IDs 1 to 60 form six blocks of ten, and each block reads from one faction
            // folder. The blocks are 1-10 Dragones, 11-20 Soldados, 21-30 Magos, 31-40 Guerreros,
            // 41-50 Barbaros and 51-60 Caballeros. Zero, negatives and anything above 60 go to the
            // default.
            switch (cardID)
            {
                //Dragão
                case 1:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 01 (1)";
                    break;
                case 2:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 01 (2)";
                    break;
                case 3:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 03 (2)";
                    break;
                case 4:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 07";
                    break;
                case 5:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 01 (3)";
                    break;
                case 6:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 06";
                    break;
                case 7:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 03";
                    break;
                case 8:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 18 (3)";
                    break;
                case 9:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 08";
                    break;
                case 10:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 12";
                    break;
                //Soldados
                case 11:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 09 (1)";
                    break;
                case 12:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 11";
                    break;
                case 13:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 12";
                    break;
                case 14:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 09 (2)";
                    break;
                case 15:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 14";
                    break;
                case 16:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 09 (3)";
                    break;
                case 17:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 16";
                    break;
                case 18:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 17";
                    break;
                case 19:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 09 (4)";
                    break;
                case 20:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 18 (1)";
                    break;
                //Magos
                case 21:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 19";
                    break;
                case 22:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 21";
                    break;
                case 23:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 22";
                    break;
                case 24:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 24";
                    break;
                case 25:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 25";
                    break;
                case 26:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 26";
                    break;
                case 27:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 22 (2)";
                    break;
                case 28:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 27";
                    break;
                case 29:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 28";
                    break;
                case 30:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 29";
                    break;
                //Guerreros
                case 31:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 30";
                    break;
                case 32:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 31";
                    break;
                case 33:
                    // Several cards reuse a file: 33 and 38 both load
                    // "Sounds/Game/Cards/Guerreros/BAT 12", and 32, 35 and 36 share "BAT 31".
                    // Equal file names in different faction folders, such as BAT 12 under Dragones
                    // and under Soldados, are still distinct paths.
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 12";
                    break;
                case 34:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 34 (1)";
                    break;
                case 35:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 31";
                    break;
                case 36:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 31";
                    break;
                case 37:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 38";
                    break;
                case 38:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 12";
                    break;
                case 39:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 34 (1)";
                    break;
                case 40:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 18 (2)";
                    break;
                //Barbaros
                case 41:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 34 (2)";
                    break;
                case 42:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 09 (1)";
                    break;
                case 43:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 09 (2)";
                    break;
                case 44:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 16";
                    break;
                case 45:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 44";
                    break;
                case 46:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 45";
                    break;
                case 47:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 34 (2)";
                    break;
                case 48:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 34 (1)";
                    break;
                case 49:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 18 (1)";
                    break;
                case 50:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 18 (1)";
                    break;
                //Caballeros
                case 51:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 46";
                    break;
                case 52:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 54";
                    break;
                case 53:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 49";
                    break;
                case 54:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 50";
                    break;
                case 55:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 16";
                    break;
                case 56:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 12";
                    break;
                case 57:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 09 (1)";
                    break;
                case 58:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 53";
                    break;
                case 59:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 12";
                    break;
                case 60:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 09 (2)";
                    break;
                // Any ID outside 1-60 lands here and returns a new AudioClip. Unlike OnAbility,
                // this method has no parameter to silence the log.
                default:
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogError("Related sound not found. Card: " + cardID);
                    }
                    return new AudioClip();
            }
            // EFFECT is a full path here, such as "Sounds/Game/Cards/Dragones/BAT 07" for card 4.
            return ResourcesLibrary.GetWithLateLoad<AudioClip>(EFFECT);
        }

        /// <summary>
        /// Retorna o som de habilidade referente ao seu ID
        /// </summary>
        /// <param name="cardID">Card ID</param>
        /// <returns>AudioClip.</returns>
        public static AudioClip OnAbility(int cardID, bool ignoreNotFound = false)
        {
            // Assigned by every matched case before the final return.
            string EFFECT;
            // Only some cards have an ability sound: 1, 3, 4 and 5 in the first block, and the
            // first five IDs of each later block (11-15, 21-25, 31-35, 41-45, 51-55). Card 2 and
            // IDs such as 6-10 or 16-20 fall to the default.
            switch (cardID)
            {
                //Dragão
                case 1:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 02";
                    break;
                case 3:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 04 (2)";
                    break;
                case 4:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 23 (2)";
                    break;
                case 5:
                    EFFECT = GAMEAUDIO_DRAGONES + "BAT 05";
                    break;
                //Soldados
                case 11:
                    // Cards 11, 12 and 13 share "Sounds/Game/Cards/Soldados/BAT 10". The same
                    // sharing occurs for 21, 22, 24 and 25 under Magos, and for 41 to 43 under
                    // Barbaros.
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 10";
                    break;
                case 12:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 10";
                    break;
                case 13:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 10";
                    break;
                case 14:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 04";
                    break;
                case 15:
                    EFFECT = GAMEAUDIO_SOLDADOS + "BAT 15";
                    break;
                //Magos
                case 21:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 20";
                    break;
                case 22:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 20";
                    break;
                case 23:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 23 (1)";
                    break;
                case 24:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 20";
                    break;
                case 25:
                    EFFECT = GAMEAUDIO_MAGOS + "BAT 20";
                    break;
                //Guerreros
                case 31:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 04";
                    break;
                case 32:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 32";
                    break;
                case 33:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 23 (2)";
                    break;
                case 34:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 32";
                    break;
                case 35:
                    EFFECT = GAMEAUDIO_GUERREROS + "BAT 04";
                    break;
                //Barbaros
                case 41:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 41";
                    break;
                case 42:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 41";
                    break;
                case 43:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 41";
                    break;
                case 44:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 04 (3)";
                    break;
                case 45:
                    EFFECT = GAMEAUDIO_BARBAROS + "BAT 04 (3)";
                    break;
                //Caballeros
                case 51:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 47";
                    break;
                case 52:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 47";
                    break;
                case 53:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 04";
                    break;
                case 54:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 47";
                    break;
                case 55:
                    EFFECT = GAMEAUDIO_CABALLEROS + "BAT 32";
                    break;
                default:
                    // ignoreNotFound only suppresses the log. OnAbility(7, true) returns a new
                    // AudioClip silently, while OnAbility(7) also logs when debugging is allowed;
                    // both return the same kind of fallback clip.
                    if (!ignoreNotFound && ProjectValues.AllowDebugging)
                    {
                        Debug.LogError("Related sound not found. Card: " + cardID);
                    }

                    return new AudioClip();
            }
            // Uses the same loader as OnSummon, so the summon and ability clips of one card are
            // fetched the same way.
            return ResourcesLibrary.GetWithLateLoad<AudioClip>(EFFECT);
        }

        /// <summary>
        /// Maps each listed enemy to its own G_ track, meant to be passed to GetBGM. Every result
        /// is a named EnumTracklist member matched in GetBGM, so GetBGM(GetTrackFromEnemy(e)) never
        /// takes GetBGM's null or unmatched-value branches.
        /// </summary>
        public static EnumTracklist GetTrackFromEnemy(GameConstants.EnumEnemies enemy)
        {
            switch (enemy)
            {
                case GameConstants.EnumEnemies.AMUNET_SIRA:
                    return EnumTracklist.G_AmunetSira;
                case GameConstants.EnumEnemies.MAO_AN_XI:
                    return EnumTracklist.G_MaoAnXi;
                case GameConstants.EnumEnemies.FERNANDO_FABBRI:
                    return EnumTracklist.G_FerdinandoFabbri;
                case GameConstants.EnumEnemies.NORIS_ANDREEV:
                    return EnumTracklist.G_NorisAndreev;
                case GameConstants.EnumEnemies.ALYSSA_PORTER:
                    return EnumTracklist.G_AlyssaPorter;
                case GameConstants.EnumEnemies.F_HAYDEN:
                    return EnumTracklist.G_FinalHayden;
                default:
                    // Every enemy value not listed above, including any integer cast to the enum,
                    // falls back to the duel track. GetBGM turns that into "Sounds/Game/BGM/Tema
                    // 5".
                    return EnumTracklist.Duelo;
            }
        }
    }
    #endregion

}
