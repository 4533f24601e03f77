/*
 * Maps game values such as genders, subjects, rankings, reward levels, enemies and card ids to
 * Resources paths, then returns the Sprite from one of ResourcesLibrary's static getters; the
 * lookups are grouped into nested classes by screen. Many paths are a prefix plus an enum value,
 * whose ToString gives the member name, so renaming an enum member changes the asset it loads.
 * Profile, Training and Contest use GetWithCache, while Game uses GetWithLateLoad for most assets
 * and GetOnce for end-of-round screens. Switches with no fallback asset log an error when
 * ProjectValues.AllowDebugging is set and return a new empty Sprite instead of null, so callers
 * get an object even for unmapped values.
 */
using UnityEngine;
using System.IO.Compression;

/// <summary>
/// Inherits from ResourcesLibrary but calls its getters through the base class name; every member
/// is static, so no instance is ever needed.
/// </summary>
public class SpriteLib : ResourcesLibrary
{
    #region CONSTANTS
    public static readonly string CN = OMUtilities.DebugClassNameLabel<SpriteLib>();
    /// <summary>
    /// Root of the older sprite folder; the newer lookups below use the Sprites2017 and Sprites2018
    /// roots in their string literals instead.
    /// </summary>
    public const string RESOURCE_DIR = "Sprites/";
    //************
    //OYE!!!!
    //************
    //No hay string constants en esta clase. En su lugar, debes de definirlas al usar el método GetWithCache,
    //es decir, agrega el directorio completo como string, incluyendo el directorio "Sprites/".
    //Ejemplo:
    //
    //return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Profile/offline");
    #endregion
    //Sprites de uso general y recurrente. Entre ellos, el logo.
    public abstract class Logo
    {
    }

    public class Profile
    {
        /// <summary>
        /// Prefix shared by the offline, online and background sprites below, which spell their
        /// paths out in full.
        /// </summary>
        public const string RESOURCE_DIR = "Sprites/Profile/";
        /// <summary>
        /// Appends Boy or Girl to the shared prefix, e.g. MALE loads
        /// Sprites2017/Profile/ImgProfileItemAvatarBoy; any other gender value logs an error and
        /// yields an empty Sprite.
        /// </summary>
        public static Sprite GetProfileAvatar(EnumProfileGender gender)
        {
            string spritePath = "Sprites2017/Profile/ImgProfileItemAvatar";
            switch (gender)
            {
                case EnumProfileGender.MALE:
                    return ResourcesLibrary.GetWithCache<Sprite>(spritePath + "Boy");

                case EnumProfileGender.FEMALE:
                    return ResourcesLibrary.GetWithCache<Sprite>(spritePath + "Girl");

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }

        /// <summary>
        /// Only an is_local of exactly 0 gives the online sprite; 1 and every other value,
        /// negatives included, fall to offline, so the flag reads as "offline unless 0".
        /// </summary>
        public static Sprite GetOnlineStatus(int is_local)
        {
            switch (is_local)
            {
                case 1:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Profile/offline");

                case 0:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Profile/online");

                default:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Profile/offline");
            }
        }

        /// <summary>
        /// Both known genders share base_perfil. Any value outside MALE and FEMALE gets base_crear
        /// with no error logged, which differs from GetProfileAvatar's empty-Sprite fallback.
        /// </summary>
        public static Sprite GetProfileBackground(EnumProfileGender gender)
        {
            switch (gender)
            {
                case EnumProfileGender.MALE:
                case EnumProfileGender.FEMALE:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Profile/base_perfil");

                default:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Profile/base_crear");
            }
        }
    }

    public class Advice
    {

    }

    public class Training
    {
        /// <summary>
        /// Folder prefixes for theme and exercise sprites; the exercise getters below repeat the
        /// second one as a literal.
        /// </summary>
        public const string ASGM_RESOURCE_DIR = "Sprites/Theme/";
        public const string EXERCISES_RESOURCE_DIR = "Sprites/Exercises/";

        #region ASSIGNMENT THUMBNAIL
        /// <summary>
        /// The subject's enum name completes the key, e.g. NUMEROMAGIA loads
        /// Sprites2017/Assignment/ImgAsgmCont_NUMEROMAGIA. No subject check is made, so NONE
        /// requests ImgAsgmCont_NONE.
        /// </summary>
        public static Sprite GetAsgmBackground(AppConstants.EnumSubjects2017 sub)
        {
            return ResourcesLibrary.GetWithCache<Sprite>("Sprites2017/Assignment/ImgAsgmCont_" + sub);
        }
        /// <summary>
        /// Same enum-name suffix scheme in the Standalone folder; the explicit ToString gives the
        /// same text as the implicit conversion in GetAsgmBackground.
        /// </summary>
        public static Sprite GetAsgmBadgeOff(AppConstants.EnumSubjects2017 sub)
        {
            return ResourcesLibrary.GetWithCache<Sprite>("Sprites2017/Standalone/Assignment/ImgAsgmMedalOff_S_" + sub.ToString());
        }

        public static Sprite GetSubjectTitleBox(AppConstants.EnumSubjects2017 sub)
        {
            return ResourcesLibrary.GetWithCache<Sprite>("Sprites2017/Standalone/Assignment/ImgSubjectTitleBox_" + sub.ToString());
        }
        #endregion
        /// <summary>
        /// Unlike GetAsgmBadgeOff, this badge is read from the plain Assignment folder, not the
        /// Standalone one, so the two states are stored apart.
        /// </summary>
        public static Sprite GetAsgmBadge(AppConstants.EnumSubjects2017 sub)
        {
            return ResourcesLibrary.GetWithCache<Sprite>("Sprites2017/Assignment/ImgAsgmIndic_" + sub.ToString());
        }
       
        public static Sprite GetExerciseContinueFeedback(EnumExerciseResultButton answerOptionType)
        {
            switch (answerOptionType)
            {
                // default is stacked on CHECK, so any unlisted result value shows the review
                // button rather than an empty Sprite.
                default:
                case EnumExerciseResultButton.CHECK:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Exercises/boton_revisar");

                case EnumExerciseResultButton.INCORRECT:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Exercises/boton_continuar_rojo");

                case EnumExerciseResultButton.CORRECT:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites/Exercises/boton_continuar_verde");
            }
        }
		
		public static Sprite GetRewardChest(EnumRewardLevel rewardLevel)
		{
			string spritePath = "Sprites2017/Reward/ImgCoinIcon_";
			switch (rewardLevel)
			{
				// LOW and any unlisted level share one icon, so even an out-of-range cast value
				// still loads Sprites2017/Reward/ImgCoinIcon_LOW.
				case EnumRewardLevel.LOW:
				default:
					return ResourcesLibrary.GetWithCache<Sprite>(spritePath + "LOW");
				case EnumRewardLevel.MED:
					return ResourcesLibrary.GetWithCache<Sprite>(spritePath + "MED");
				case EnumRewardLevel.HIGH:
					return ResourcesLibrary.GetWithCache<Sprite>(spritePath + "HIGH");
			}
		}
        /// <summary>
        /// Takes no argument, so every call asks the cache for the same single path.
        /// </summary>
        public static Sprite GetContestReward()
        {
            string spritePath = "Sprites2018/ContestReward/";
            return ResourcesLibrary.GetWithCache<Sprite>(spritePath + "imgTomeComplete");
        }

        public static Sprite GetThemeHeader(AppConstants.EnumSubjects2017 subject)
        {
            string spritePath = "Sprites2017/Assignment/ImgThemeHeader_";
            switch (subject)
            {
                case AppConstants.EnumSubjects2017.NUMEROMAGIA:
                case AppConstants.EnumSubjects2017.GLIFOMANCIA:
                case AppConstants.EnumSubjects2017.SOLIDOMAGIA:
                case AppConstants.EnumSubjects2017.AUGUROMANCIA:
                // The header is the only theme lookup that accepts NONE, loading
                // ImgThemeHeader_NONE; any other value outside these five logs an error and
                // returns an empty Sprite.
                case AppConstants.EnumSubjects2017.NONE:
                    return ResourcesLibrary.GetWithCache<Sprite>(spritePath + subject);

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }

        /// <summary>
        /// Accepts only the four named subjects, giving ImgThemeIcon_ plus the name; NONE falls to
        /// the empty-Sprite branch, unlike GetThemeHeader.
        /// </summary>
        public static Sprite GetThemeIcon(AppConstants.EnumSubjects2017 subject)
        {
            string spritePath = "Sprites2017/Assignment/ImgThemeIcon_";
            switch (subject)
            {
                case AppConstants.EnumSubjects2017.NUMEROMAGIA:
                case AppConstants.EnumSubjects2017.GLIFOMANCIA:
                case AppConstants.EnumSubjects2017.SOLIDOMAGIA:
                case AppConstants.EnumSubjects2017.AUGUROMANCIA:
                    return ResourcesLibrary.GetWithCache<Sprite>(spritePath + subject);

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }

        /// <summary>
        /// Same subject check as GetThemeIcon with _ALT appended after the name, e.g. GLIFOMANCIA
        /// loads Sprites2017/Assignment/ImgThemeIcon_GLIFOMANCIA_ALT.
        /// </summary>
        public static Sprite GetThemeIconAlt(AppConstants.EnumSubjects2017 subject)
        {
            string spritePath = "Sprites2017/Assignment/ImgThemeIcon_";
            switch (subject)
            {
                case AppConstants.EnumSubjects2017.NUMEROMAGIA:
                case AppConstants.EnumSubjects2017.GLIFOMANCIA:
                case AppConstants.EnumSubjects2017.SOLIDOMAGIA:
                case AppConstants.EnumSubjects2017.AUGUROMANCIA:
                    return ResourcesLibrary.GetWithCache<Sprite>(spritePath + subject + "_ALT");

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }

        /// <summary>
        /// Follows the same four-subject rule as the icon lookups, so NONE yields an empty Sprite;
        /// only the ImgThemeButton_ prefix differs.
        /// </summary>
        public static Sprite GetThemeButton(AppConstants.EnumSubjects2017 subject)
        {
            string spritePath = "Sprites2017/Assignment/ImgThemeButton_";
            switch (subject)
            {
                case AppConstants.EnumSubjects2017.NUMEROMAGIA:
                case AppConstants.EnumSubjects2017.GLIFOMANCIA:
                case AppConstants.EnumSubjects2017.SOLIDOMAGIA:
                case AppConstants.EnumSubjects2017.AUGUROMANCIA:
                    return ResourcesLibrary.GetWithCache<Sprite>(spritePath + subject);

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }

        /// <summary>
        /// Same four-subject rule again with the ImgThemeBar_ prefix; adding a subject means adding
        /// a case to each of these switches.
        /// </summary>
        public static Sprite GetThemeBar(AppConstants.EnumSubjects2017 subject)
        {
            string spritePath = "Sprites2017/Assignment/ImgThemeBar_";
            switch (subject)
            {
                case AppConstants.EnumSubjects2017.NUMEROMAGIA:
                case AppConstants.EnumSubjects2017.GLIFOMANCIA:
                case AppConstants.EnumSubjects2017.SOLIDOMAGIA:
                case AppConstants.EnumSubjects2017.AUGUROMANCIA:
                    return ResourcesLibrary.GetWithCache<Sprite>(spritePath + subject);

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }
    }

    public class Contest
    {
        /// <summary>
        /// Prefix of the three medal paths in GetRankingIcon, which spell it out in full.
        /// </summary>
        public const string RESOURCE_DIR = "Sprites2018/Contest/";
        /// <summary>
        /// Only places 1 to 3 have medals. Zero, negatives and 4 or higher log an error when
        /// debugging is allowed and return an empty Sprite.
        /// </summary>
        public static Sprite GetRankingIcon(int ranking)
        {
            switch (ranking)
            {
                case 1:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites2018/Contest/ImgContestMedalGold");
                case 2:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites2018/Contest/ImgContestMedalSilver");
                case 3:
                    return ResourcesLibrary.GetWithCache<Sprite>("Sprites2018/Contest/ImgContestMedalBronze");

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }

        /// <summary>
        /// graymode adds the _Gray suffix: true loads
        /// Sprites2017/Assignment/ImgAsgmCont_Adventure_Gray and false loads ImgAsgmCont_Adventure
        /// in the same folder.
        /// </summary>
        public static Sprite GetAsgmAdventureBackground(bool graymode)
        {
            return ResourcesLibrary.GetWithCache<Sprite>("Sprites2017/Assignment/ImgAsgmCont_Adventure" + (graymode ? "_Gray" : string.Empty));
        }
    }

    //OHMAGEDDON-specific.
    public class Game
    {
        #region CONSTANTS

        //Directorios de los sprites. No todos los directorios están definidos aquí:
        //Solo se definen los directorios donde puedes encontrar más de 2 sprites o que son alterno a la configuración
        //de resolución de la pantalla.
        protected const string RESOURCE_DIR = "Sprites/Game/";
        /// <summary>
        /// The constants build on one another starting from RESOURCE_DIR, so GENERIC_DIR resolves
        /// to Sprites/Game/Generic/ and changing RESOURCE_DIR moves every path built from it.
        /// </summary>
        protected const string GENERIC_DIR = RESOURCE_DIR + "Generic/";
        protected const string CHARACTERS_DIR = GENERIC_DIR + "Characters/";
        /// <summary>
        /// Ends in a file-name prefix rather than a folder, so the enemy key is joined on directly,
        /// e.g. Sprites/Game/Generic/Field/Stages/backing_magos.
        /// </summary>
        protected const string CARDS_BACK_DIR = GENERIC_DIR + "Field/Stages/backing_";
        protected const string FIELD_BACKGROUND_DIR = GENERIC_DIR + "Field/Stages/bg_";
        /// <summary>
        /// Also a file-name prefix: GetEndGameScreen adds _ganar_ or _perder_ and then an enemy
        /// key, e.g. Sprites/Game/Generic/Characters/mensaje_perder_tutorial.
        /// </summary>
        protected const string ENDROUND_MESSAGE_DIR = GENERIC_DIR + "Characters/mensaje";
        /// <summary>
        /// One folder for each aspect ratio that AspectRatioAssetPath can return.
        /// </summary>
        protected const string OM_RESOURCES_16_9 = RESOURCE_DIR + "16_9/";
        protected const string OM_RESOURCES_16_10 = RESOURCE_DIR + "16_10/";
        protected const string OM_RESOURCES_4_3 = RESOURCE_DIR + "4_3/";
        protected const string OM_RESOURCES_5_3 = RESOURCE_DIR + "5_3/";
        protected const string OM_RESOURCES_128_75 = RESOURCE_DIR + "128_75/";
        /// <summary>
        /// Same value as GENERIC_DIR; the card getters put it before the relative folders below.
        /// </summary>
        protected const string OM_RESOURCES_GENERIC = RESOURCE_DIR + "Generic/";
        /// <summary>
        /// Relative folders with no root, so they only form a full path once joined after
        /// OM_RESOURCES_GENERIC.
        /// </summary>
        protected const string OM_CARDBARS = "Editor/EditorBars/";
        protected const string OM_CARDFIELD = "Cards/Field/";
        protected const string OM_CARDOPEN = "Cards/Open/";
        #endregion
        //Este proyecto dispone de recursos alternos dependiendo de la relación de aspecto definida en el ProjectValues.
        public static string AspectRatioAssetPath
        {
            // Read on every access, so a change to ProjectValues.AspectRatio takes effect on the
            // next tutorial lookup.
            get
            {
                switch(ProjectValues.AspectRatio)
                {
                    // default is stacked on _16_9, so any ratio without its own folder falls back
                    // to the 16:9 assets.
                    default:
                    case EnumAspectRatios._16_9:
                        return OM_RESOURCES_16_9;
                    case EnumAspectRatios._16_10:
                        return OM_RESOURCES_16_10;
                    case EnumAspectRatios._5_3:
                        return OM_RESOURCES_5_3;
                    case EnumAspectRatios._4_3:
                        return OM_RESOURCES_4_3;
                    case EnumAspectRatios._128_75:
                        return OM_RESOURCES_128_75;
                }
            }
        }
        /// <summary>
        /// Each enemy maps to a portrait file whose key need not match the enum name; T_HAYDEN and
        /// F_HAYDEN load different files, chr_hayden_crane and chr_hayden_crane2.
        /// </summary>
        public static Sprite GetEnemyAvatar(GameConstants.EnumEnemies enemy)
        {
            switch (enemy)
            {
                case GameConstants.EnumEnemies.T_HAYDEN:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CHARACTERS_DIR + "chr_hayden_crane");
                case GameConstants.EnumEnemies.AMUNET_SIRA:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CHARACTERS_DIR + "chr_amunet_sira");
                case GameConstants.EnumEnemies.MAO_AN_XI:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CHARACTERS_DIR + "chr_mao_an_xi");
                case GameConstants.EnumEnemies.FERNANDO_FABBRI:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CHARACTERS_DIR + "chr_ferdinando_fabbri");
                case GameConstants.EnumEnemies.NORIS_ANDREEV:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CHARACTERS_DIR + "chr_noris_andreev");
                case GameConstants.EnumEnemies.ALYSSA_PORTER:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CHARACTERS_DIR + "chr_alyssa_porter");
                case GameConstants.EnumEnemies.F_HAYDEN:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CHARACTERS_DIR + "chr_hayden_crane2");

                // Unlisted enemies log an error when debugging is allowed and return an empty
                // Sprite; GetCardBack, GetFieldBG and GetEndGameScreen end with the same fallback.
                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }
        /// <summary>
        /// Uses the same seven stage keys as GetFieldBG (tutorial, magos, dragones and so on), so a
        /// new enemy needs a case here, there, and in the avatar and end-screen switches, or it
        /// gets an empty Sprite.
        /// </summary>
        public static Sprite GetCardBack(GameConstants.EnumEnemies enemy)
        {
            switch (enemy)
            {
                case GameConstants.EnumEnemies.T_HAYDEN:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CARDS_BACK_DIR + "tutorial");
                case GameConstants.EnumEnemies.AMUNET_SIRA:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CARDS_BACK_DIR + "magos");
                case GameConstants.EnumEnemies.MAO_AN_XI:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CARDS_BACK_DIR + "dragones");
                case GameConstants.EnumEnemies.FERNANDO_FABBRI:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CARDS_BACK_DIR + "soldados");
                case GameConstants.EnumEnemies.NORIS_ANDREEV:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CARDS_BACK_DIR + "barbaros");
                case GameConstants.EnumEnemies.ALYSSA_PORTER:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CARDS_BACK_DIR + "caballeros");
                case GameConstants.EnumEnemies.F_HAYDEN:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(CARDS_BACK_DIR + "hayden");

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }
        /// <summary>
        /// Same keys as GetCardBack with the bg_ prefix, e.g. MAO_AN_XI loads
        /// Sprites/Game/Generic/Field/Stages/bg_dragones.
        /// </summary>
        public static Sprite GetFieldBG(GameConstants.EnumEnemies enemy)
        {
            switch (enemy)
            {
                case GameConstants.EnumEnemies.T_HAYDEN:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(FIELD_BACKGROUND_DIR + "tutorial");
                case GameConstants.EnumEnemies.AMUNET_SIRA:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(FIELD_BACKGROUND_DIR + "magos");
                case GameConstants.EnumEnemies.MAO_AN_XI:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(FIELD_BACKGROUND_DIR + "dragones");
                case GameConstants.EnumEnemies.FERNANDO_FABBRI:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(FIELD_BACKGROUND_DIR + "soldados");
                case GameConstants.EnumEnemies.NORIS_ANDREEV:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(FIELD_BACKGROUND_DIR + "barbaros");
                case GameConstants.EnumEnemies.ALYSSA_PORTER:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(FIELD_BACKGROUND_DIR + "caballeros");
                case GameConstants.EnumEnemies.F_HAYDEN:
                    return ResourcesLibrary.GetWithLateLoad<Sprite>(FIELD_BACKGROUND_DIR + "hayden");

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }
        public static Sprite GetEndGameScreen(bool win, GameConstants.EnumEnemies enemy)
        {
            // win selects _ganar_ or _perder_ before the enemy key, e.g. a win against MAO_AN_XI
            // loads mensaje_ganar_mao. This switch loads through GetOnce, and its keys differ from
            // the stage keys used by the card and field lookups.
            string relatedPath = ENDROUND_MESSAGE_DIR + (win ? "_ganar_" : "_perder_");
            switch (enemy)
            {
                case GameConstants.EnumEnemies.T_HAYDEN:
                    return ResourcesLibrary.GetOnce<Sprite>(relatedPath + "tutorial");
                case GameConstants.EnumEnemies.AMUNET_SIRA:
                    return ResourcesLibrary.GetOnce<Sprite>(relatedPath + "amunet");
                case GameConstants.EnumEnemies.MAO_AN_XI:
                    return ResourcesLibrary.GetOnce<Sprite>(relatedPath + "mao");
                case GameConstants.EnumEnemies.FERNANDO_FABBRI:
                    return ResourcesLibrary.GetOnce<Sprite>(relatedPath + "ferdinando");
                case GameConstants.EnumEnemies.NORIS_ANDREEV:
                    return ResourcesLibrary.GetOnce<Sprite>(relatedPath + "noris");
                case GameConstants.EnumEnemies.ALYSSA_PORTER:
                    return ResourcesLibrary.GetOnce<Sprite>(relatedPath + "alyssa");
                case GameConstants.EnumEnemies.F_HAYDEN:
                    return ResourcesLibrary.GetOnce<Sprite>(relatedPath + "hayden");

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogError("Related sprite not found.");
                    return new Sprite();
            }
        }
		/// <summary>
		/// The numeric id becomes the file name, e.g. cardID 12 loads
		/// Sprites/Game/Generic/Editor/EditorBars/12; no range check is made, so any int goes
		/// straight to the loader.
		/// </summary>
		public static Sprite GetCardBar(int cardID)
		{
			return ResourcesLibrary.GetWithLateLoad<Sprite>(OM_RESOURCES_GENERIC + OM_CARDBARS + cardID);
		}
		/// <summary>
		/// Same id scheme in the field-card folder: 12 loads Sprites/Game/Generic/Cards/Field/12.
		/// </summary>
		public static Sprite GetCardOnField(int cardID)
		{
			return ResourcesLibrary.GetWithLateLoad<Sprite>(OM_RESOURCES_GENERIC + OM_CARDFIELD + cardID);
		}
		/// <summary>
		/// Same id scheme in the open-card folder: 12 loads Sprites/Game/Generic/Cards/Open/12.
		/// </summary>
		public static Sprite GetCardOpen(int cardID)
		{
			return ResourcesLibrary.GetWithLateLoad<Sprite>(OM_RESOURCES_GENERIC + OM_CARDOPEN + cardID);
		}
        /// <summary>
        /// The only lookup that depends on the aspect ratio. With a 4:3 setting, screenNum 2 loads
        /// Sprites/Game/4_3/Tutorial/mensaje_tutorial2, and an unlisted ratio reads from the 16_9
        /// folder.
        /// </summary>
        public static Sprite GetTutorialScreen(int screenNum)
        {
            return ResourcesLibrary.GetWithLateLoad<Sprite>(AspectRatioAssetPath + "Tutorial/mensaje_tutorial" + screenNum);
        }
    }
}
