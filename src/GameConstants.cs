/*
 * Holds static game data tables. Numeric enums identify enemies, abilities, card collections and
 * rarities, small structs carry one record each, and nested classes expose each record's text and
 * numbers through getter properties. The static readonly arrays Enemies, Abilities, Collections
 * and Rarities are built once, when the type initializes, by reading those properties. Each
 * entry's Id equals its array position, so an enum value cast to int indexes the matching array.
 * Enemy entries also carry two lambdas over a deck-unlock bitmask, and Messages maps a match
 * result and an enemy to a Spanish tip string.
 */
using System;
using System.Collections.Generic;

public class GameConstants
{
    public const int SHADER_RECOMMENDED_LEVEL = 50;

    public const int CARD_COLLECTION_SIZE = 60;

    public const int MIN_QUESTIONS_CHANELLING = 0;

    public const string VIDEO_EXTENSION = ".mp4";

    public const int RAILS_ON_FIELD = 5;

    /// <summary>
    /// Besides limiting deck size, this value is reused as data: it supplies the 10 in
    /// E06_SUBJECTS, E07_SUBJECTS and R00_UNBLOCKS, so changing it changes those entries too.
    /// </summary>
    public const int DECK_MAX_SIZE = 10;

    public const int HAND_SIZE = 5;

    public const int SCORE_TO_LOSE = 0;

    public const int INITIAL_LIFE_POINTS = 20;

    /// <summary>
    /// Typed as EnumEnemies, so it compares directly with enemy values; it names value 7, the last
    /// position in Enemies.
    /// </summary>
    public const EnumEnemies FINAL = EnumEnemies.F_HAYDEN;

    /// <summary>
    /// Values run without gaps from 0 to 16 and equal the Id and array position of each Abilities
    /// entry, so (int)value indexes Abilities. NONE at 0 maps to an entry with an empty name and
    /// reminder.
    /// </summary>
    public enum EnumAbilities
    {
        NONE = 0,
        FREEZE_ONE_TARGET = 1,
        PUMP_WHEN_ALONE = 2,
        DEAL_DAMAGE_ONE_TARGET = 3,
        SPREAD_DAMAGE = 4,
        SPECIAL_SUMMON = 5,
        INMUNITY = 6,
        TRAMPLE = 7,
        UNBLOCKABLE = 8,
        FIRST_STRIKE = 9,
        BUFF_ALL_ALLIES = 10,
        TARGET_ONETURN_BUFFALLY = 11,
        TARGET_FREEZE_UP_TO_TWO = 12,
        FREEZE_ALL_NEARBY = 13,
        TARGET_INMUNITY_TO_ALLY = 14,
        BUFF_SELF = 15,
        INMUNITY_TO_NEARBY_ALLIES = 16
    }

    /// <summary>
    /// Collection keys are all lower case, while the rarity keys below start with a capital, so any
    /// exact string comparison against them has to keep that case.
    /// </summary>
    public const string CARD_COL_DRAGON = "dragon";
    public const string CARD_COL_WARRIOR = "warrior";
    public const string CARD_COL_SOLDIER = "soldier";
    public const string CARD_COL_SORCERER = "sorcerer";
    public const string CARD_COL_BARBARIAN = "barbarian";
    public const string CARD_COL_KNIGHT = "knight";

    public const string CARD_RAR_COMMON = "Common";
    public const string CARD_RAR_UNCOMMON = "Uncommon";
    public const string CARD_RAR_RARE = "Rare";

    /// <summary>
    /// Values 0 to 7 equal the Id, the array position and the EnemyValue of each Enemies entry.
    /// NONE is -1, outside the array, so Enemies[(int)EnumEnemies.NONE] throws
    /// IndexOutOfRangeException instead of returning an entry.
    /// </summary>
    public enum EnumEnemies
    {
        NONE = -1,
        _TEST = 0,
        T_HAYDEN = 1,
        AMUNET_SIRA = 2,
        MAO_AN_XI = 3,
        FERNANDO_FABBRI = 4,
        NORIS_ANDREEV = 5,
        ALYSSA_PORTER = 6,
        F_HAYDEN = 7
    }

    /// <summary>
    /// Values 0 to 6 match the Ids and positions in Collections. For 1 to 6, the matching
    /// Enemy.FlagDeckUnlocks bit is 1 shifted left by value minus one: DRAGONS = 3 gives 1 &lt;&lt;
    /// 2 = 4. NONE at -1 has no array entry.
    /// </summary>
    public enum EnumCollections
    {
        NONE = -1,
        _TEST = 0,
        WARRIORS = 1,
        SORCERERS = 2,
        DRAGONS = 3,
        SOLDIERS = 4,
        BARBARIANS = 5,
        KNIGHTS = 6
    }

    /// <summary>
    /// Unlike the other enums it has no NONE member; values 0 to 3 match the positions in Rarities.
    /// </summary>
    public enum EnumRarities
    {
        _TEST = 0,
        R_COMMON = 1,
        R_UNCOMMON = 2,
        R_RARE = 3
    }

    /// <summary>
    /// One enemy record. Copying the struct copies its fields, but Deck, SubjectList and
    /// ExerciseDifficulties are references, so a copy and the Enemies entry share the same list and
    /// arrays, and a change made through either is seen by both.
    /// </summary>
    public struct sEnemy
    {
        public int Id;
        public string Name;
        public EnumEnemies EnemyValue;
        public string Description;
        public List<int> Deck;
        public int[] SubjectList;
        public int[] ExerciseDifficulties;
        /// <summary>
        /// CheckUnlock takes a FlagDeckUnlocks bitmask and reports whether this enemy's bit is set.
        /// UnlockDeck returns that mask with the bit added and stores nothing, so the caller has to
        /// keep the returned value.
        /// </summary>
        public Func<int, bool> CheckUnlock;
        public Func<int, int> UnlockDeck;

        /// <summary>
        /// Stores every argument as given, with no null or length checks, so a null delegate only
        /// fails when it is invoked.
        /// </summary>
        public sEnemy(int id, string name, EnumEnemies enemyValue, string description, List<int> deck, int[] subjectList, int[] diffList, Func<int, bool> checkUnlock, Func<int, int> unlockDeck)
        {
            this.Id = id;
            this.Name = name;
            this.EnemyValue = enemyValue;
            this.Description = description;
            this.Deck = deck;
            this.SubjectList = subjectList;
            this.ExerciseDifficulties = diffList;
            this.CheckUnlock = checkUnlock;
            this.UnlockDeck = unlockDeck;
        }
    }

    public struct sAbility
    {
        public int Id;
        public string Name;
        public string Description;

        public sAbility(int id, string name, string description)
        {
            this.Id = id;
            this.Name = name;
            this.Description = description;
        }
    }

    public struct sCollection
    {
        public int Id;
        public string Name;

        public sCollection(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }
    }

    /// <summary>
    /// Filled from Rarity's R0x_DESC, R0x_UNBLOCKS and R0x_PRICE properties; the R0x_NAME strings
    /// are not stored in this struct.
    /// </summary>
    public struct sRarity
    {
        public int Id;
        public string Description;
        public int MaxUnblocks;
        public int Price;

        public sRarity(int id, string description, int maxUnblocks, int price)
        {
            this.Id = id;
            this.Description = description;
            this.MaxUnblocks = maxUnblocks;
            this.Price = price;
        }
    }

    /// <summary>
    /// Per-enemy source data that the Enemies initializer reads once. Each getter builds a new List
    /// or array on every call, so reading E01_DECK directly gives a fresh copy, while
    /// Enemies[1].Deck is the single instance made at initialization.
    /// </summary>
    public class Enemy
    {

        /// <summary>
        /// Each member is a distinct power of two, so several unlocks combine with | into one int.
        /// Example: WARRIORS | DRAGONS = 5. Testing SORCERERS gives 5 &amp; 2 = 0, so it is not
        /// set, and adding it gives 5 | 2 = 7.
        /// </summary>
        [Flags]
        public enum FlagDeckUnlocks
        {
            WARRIORS = 1,
            SORCERERS = 2,
            DRAGONS = 4,
            SOLDIERS = 8,
            BARBARIANS = 16,
            KNIGHTS = 32
        }

        public static string E00_NAME { get { return "_TEST"; } }
        public static string E01_NAME { get { return "Hayden"; } }
        public static string E02_NAME { get { return "Amunet Sira"; } }
        public static string E03_NAME { get { return "Mao An Xi"; } }
        public static string E04_NAME { get { return "Ferdinando Fabbri"; } }
        public static string E05_NAME { get { return "Noris Andreev"; } }
        public static string E06_NAME { get { return "Alyssa Porter"; } }
        public static string E07_NAME { get { return "Hayden Crane"; } }

        public static string E00_DESC { get { return "_TEST Enemy. You've met a terrible fate, haven't you?."; } }
        public static string E01_DESC { get { return string.Empty; } }
        public static string E02_DESC { get { return string.Empty; } }
        public static string E03_DESC { get { return string.Empty; } }
        public static string E04_DESC { get { return string.Empty; } }
        public static string E05_DESC { get { return string.Empty; } }
        public static string E06_DESC { get { return string.Empty; } }
        public static string E07_DESC { get { return string.Empty; } }

        /// <summary>
        /// Every deck list has exactly ten entries, equal to DECK_MAX_SIZE, and a repeated value
        /// appears that many times in the list; E00 is ten copies of 1.
        /// </summary>
        public static List<int> E00_DECK { get { return new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }; } }
        public static List<int> E01_DECK { get { return new List<int>() { 36, 36, 36, 39, 39, 39, 37, 37, 40, 38 }; } }
        public static List<int> E02_DECK { get { return new List<int>() { 21, 23, 23, 24, 24, 26, 26, 26, 27, 27 }; } }
        public static List<int> E03_DECK { get { return new List<int>() { 1, 3, 4, 5, 5, 6, 6, 6, 7, 7 }; } }
        public static List<int> E04_DECK { get { return new List<int>() { 11, 12, 13, 14, 15, 16, 16, 17, 17, 17 }; } }
        public static List<int> E05_DECK { get { return new List<int>() { 41, 42, 43, 44, 45, 47, 47, 48, 48, 48 }; } }
        public static List<int> E06_DECK { get { return new List<int>() { 51, 52, 53, 54, 55, 56, 56, 57, 57, 58 }; } }
        public static List<int> E07_DECK { get { return new List<int>() { 5, 5, 11, 12, 21, 41, 45, 45, 54, 54 }; } }

        /// <summary>
        /// E06 and E07 take their value 10 from DECK_MAX_SIZE rather than from a literal. E00 has
        /// an empty array here and in E00_DIFF.
        /// </summary>
        public static int[] E00_SUBJECTS { get { return new int[] { }; } }
        public static int[] E01_SUBJECTS { get { return new int[] { 7 }; } }
        public static int[] E02_SUBJECTS { get { return new int[] { 7, 8 }; } }
        public static int[] E03_SUBJECTS { get { return new int[] { 8 }; } }
        public static int[] E04_SUBJECTS { get { return new int[] { 8, 9 }; } }
        public static int[] E05_SUBJECTS { get { return new int[] { 9 }; } }
        public static int[] E06_SUBJECTS { get { return new int[] { 9, GameConstants.DECK_MAX_SIZE }; } }
        public static int[] E07_SUBJECTS { get { return new int[] { 7, 8, 9, GameConstants.DECK_MAX_SIZE }; } }

        public static int[] E00_DIFF { get { return new int[] { }; } }
        public static int[] E01_DIFF { get { return new int[] { 1 }; } }
        public static int[] E02_DIFF { get { return new int[] { 3, 2 }; } }
        public static int[] E03_DIFF { get { return new int[] { 3, 2 }; } }
        public static int[] E04_DIFF { get { return new int[] { 3, 2 }; } }
        public static int[] E05_DIFF { get { return new int[] { 3, 2 }; } }
        public static int[] E06_DIFF { get { return new int[] { 3, 2 }; } }
        public static int[] E07_DIFF { get { return new int[] { 3 }; } }
    }

    /// <summary>
    /// Spanish display text for each ability; the two-digit number in a property name equals the
    /// EnumAbilities value. Names repeat: Congelar for 1, 12 and 13, the divine shield name for 6,
    /// 14 and 16, and Aliento de Dragón for 3 and 4. A name alone therefore does not identify an
    /// ability; the Id does.
    /// </summary>
    public class Ability
    {
        public static string AB00_NAME { get { return string.Empty; } }
        public static string AB01_NAME { get { return "Congelar"; } }
        public static string AB02_NAME { get { return "Furia"; } }
        public static string AB03_NAME { get { return "Aliento de Dragón"; } }
        public static string AB04_NAME { get { return "Aliento de Dragón"; } }
        public static string AB05_NAME { get { return "Refuerzos"; } }
        public static string AB06_NAME { get { return "Escudo Divino"; } }
        public static string AB07_NAME { get { return "Arrollar"; } }
        public static string AB08_NAME { get { return "Imbloqueable"; } }
        public static string AB09_NAME { get { return "Golpea primero"; } }
        /// <summary>
        /// Contains a {0} placeholder, as do reminders 02, 03, 04, 07, 10, 11 and 15. The text
        /// stays literal until it is passed through a composite formatter such as string.Format,
        /// which throws FormatException if it gets fewer arguments than the highest placeholder
        /// needs.
        /// </summary>
        public static string AB10_NAME { get { return "Reforzar ({0})"; } }
        public static string AB11_NAME { get { return "Inspirar"; } }
        public static string AB12_NAME { get { return "Congelar"; } }
        public static string AB13_NAME { get { return "Congelar"; } }
        public static string AB14_NAME { get { return "Escudo divino"; } }
        public static string AB15_NAME { get { return "Ataque montado"; } }
        public static string AB16_NAME { get { return "Escudo divino"; } }

        public static string AB00_REMINDER { get { return string.Empty; } }
        /// <summary>
        /// Reminders 01, 12 and 13 append A_FREEZE_REMINDER, and 06, 14 and 16 append
        /// A_INMUNITY_REMINDER, so editing one shared reminder changes the text of all three
        /// abilities that use it.
        /// </summary>
        public static string AB01_REMINDER { get { return "Congela a un personaje enemigo objetivo por un turno. " + A_FREEZE_REMINDER; } }
        /// <summary>
        /// The placeholders sit directly against the preceding word with no space, so any spacing
        /// has to come from the arguments.
        /// </summary>
        public static string AB02_REMINDER { get { return "Duplica el ataque y la defensa de{0} si se encuentra sol{1} en el campo."; } }
        public static string AB03_REMINDER { get { return "{0} hace 3 puntos de daño al personaje o jugador enemigo."; } }
        public static string AB04_REMINDER { get { return "{0} hace X puntos de daño repartido entre personajes y jugador enemigo donde X es igual al ataque de{1}"; } }
        public static string AB05_REMINDER { get { return "Invoca un personaje de tu mano al campo de batalla"; } }
        public static string AB06_REMINDER { get { return "Esta carta gana Inmunidad al daño. " + A_INMUNITY_REMINDER; } }
        public static string AB07_REMINDER { get { return "Durante el combate, hace daño al jugador enemigo igual a la diferencia entre el ataque de{0} y la defensa del personaje enemigo."; } }
        public static string AB08_REMINDER { get { return "Este personaje no puede ser bloqueado por personajes enemigos este turno."; } }
        public static string AB09_REMINDER { get { return "Durante combate, hace daño al personaje enemigo. Si el enemigo queda en 0 de defensa, va directo al pozo de descarte sin hacer daño."; } }
        public static string AB10_REMINDER { get { return "Otorga un aumento de {0} al ataque y {1} a la defensa a los aliados en el campo."; } }
        public static string AB11_REMINDER { get { return "Otorga un aumento de {0} al ataque y {1} a la defensa a un aliado objetivo hasta el final del turno."; } }
        public static string AB12_REMINDER { get { return "Congela a 2 personajes enemigos objetivo por un turno. " + A_FREEZE_REMINDER; } }
        public static string AB13_REMINDER { get { return "Congela a los personajes enemigos adyacentes por un turno. " + A_FREEZE_REMINDER; } }
        public static string AB14_REMINDER { get { return "Otorga Inmunidad al daño a un personaje aliado objetivo. " + A_INMUNITY_REMINDER; } }
        public static string AB15_REMINDER { get { return "Esta carta gana una bonificación de {0} al ataque y una reducción de {1} a su defensa."; } }
        public static string AB16_REMINDER { get { return "Otorga Inmunidad al daño a aliados adyacentes. " + A_INMUNITY_REMINDER; } }
        public static string A_FREEZE_REMINDER { get { return "Los personajes congelados no podrán bloquear, atacar y/o usar habilidades hasta el inicio de tu próximo turno."; } }
        public static string A_INMUNITY_REMINDER { get { return "Los personajes con inmunidad no recibirán daño del primer ataque o daño por habilidad activada."; } }
    }

    /// <summary>
    /// Spanish display names for collections 0 to 6, copied into Collections when the type
    /// initializes.
    /// </summary>
    public class Collection
    {
        public static string C00_NAME { get { return "_TEST"; } }
        public static string C01_NAME { get { return "Guerreros"; } }
        public static string C02_NAME { get { return "Magos"; } }
        public static string C03_NAME { get { return "Dragones"; } }
        public static string C04_NAME { get { return "Soldados"; } }
        public static string C05_NAME { get { return "Bárbaros"; } }
        public static string C06_NAME { get { return "Caballeros"; } }
    }

    /// <summary>
    /// Across common, uncommon and rare, the unblock count falls from 3 to 2 to 1 while the price
    /// doubles from 1000 to 2000 to 4000.
    /// </summary>
    public class Rarity
    {
        public static string R00_NAME { get { return "_TEST"; } }
        public static string R01_NAME { get { return "Común"; } }
        public static string R02_NAME { get { return "No Común"; } }
        public static string R03_NAME { get { return "Rara"; } }

        public static string R00_DESC { get { return "_TEST"; } }
        public static string R01_DESC { get { return string.Empty; } }
        public static string R02_DESC { get { return string.Empty; } }
        public static string R03_DESC { get { return string.Empty; } }

        /// <summary>
        /// The _TEST rarity takes DECK_MAX_SIZE, which is 10, as its unblock count, and its price
        /// is 0.
        /// </summary>
        public static int R00_UNBLOCKS { get { return GameConstants.DECK_MAX_SIZE; } }
        public static int R01_UNBLOCKS { get { return 3; } }
        public static int R02_UNBLOCKS { get { return 2; } }
        public static int R03_UNBLOCKS { get { return 1; } }

        public static int R00_PRICE { get { return 0; } }
        public static int R01_PRICE { get { return 1000; } }
        public static int R02_PRICE { get { return 2000; } }
        public static int R03_PRICE { get { return 4000; } }
    }

    /// <summary>
    /// Position i holds Id i and the E0i data. Each entry's two lambdas name one FlagDeckUnlocks
    /// bit. _TEST and T_HAYDEN both use WARRIORS, and ALYSSA_PORTER and F_HAYDEN both use KNIGHTS,
    /// so within each pair UnlockDeck sets the same bit and CheckUnlock gives the same answer.
    /// </summary>
    public static readonly sEnemy[] Enemies = {
		new sEnemy (0, Enemy.E00_NAME, EnumEnemies._TEST,               Enemy.E00_DESC, Enemy.E00_DECK, Enemy.E00_SUBJECTS, Enemy.E00_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.WARRIORS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.WARRIORS),
		new sEnemy (1, Enemy.E01_NAME, EnumEnemies.T_HAYDEN,            Enemy.E01_DESC, Enemy.E01_DECK, Enemy.E01_SUBJECTS, Enemy.E01_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.WARRIORS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.WARRIORS),
		new sEnemy (2, Enemy.E02_NAME, EnumEnemies.AMUNET_SIRA,         Enemy.E02_DESC, Enemy.E02_DECK, Enemy.E02_SUBJECTS, Enemy.E02_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.SORCERERS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.SORCERERS),
		new sEnemy (3, Enemy.E03_NAME, EnumEnemies.MAO_AN_XI,           Enemy.E03_DESC, Enemy.E03_DECK, Enemy.E03_SUBJECTS, Enemy.E03_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.DRAGONS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.DRAGONS),
		new sEnemy (4, Enemy.E04_NAME, EnumEnemies.FERNANDO_FABBRI,     Enemy.E04_DESC, Enemy.E04_DECK, Enemy.E04_SUBJECTS, Enemy.E04_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.SOLDIERS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.SOLDIERS),
		new sEnemy (5, Enemy.E05_NAME, EnumEnemies.NORIS_ANDREEV,       Enemy.E05_DESC, Enemy.E05_DECK, Enemy.E05_SUBJECTS, Enemy.E05_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.BARBARIANS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.BARBARIANS),
		new sEnemy (6, Enemy.E06_NAME, EnumEnemies.ALYSSA_PORTER,       Enemy.E06_DESC, Enemy.E06_DECK, Enemy.E06_SUBJECTS, Enemy.E06_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.KNIGHTS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.KNIGHTS),
		new sEnemy (7, Enemy.E07_NAME, EnumEnemies.F_HAYDEN,            Enemy.E07_DESC, Enemy.E07_DECK, Enemy.E07_SUBJECTS, Enemy.E07_DIFF, x => (x & (int)Enemy.FlagDeckUnlocks.KNIGHTS)!=0, x => x | (int)Enemy.FlagDeckUnlocks.KNIGHTS)
	};

    /// <summary>
    /// Entries are in Id order from 0 to 16, so Abilities[(int)EnumAbilities.X] returns ability X;
    /// inserting or removing an entry shifts every later index out of step with the enum.
    /// </summary>
    public static readonly sAbility[] Abilities = {
        new sAbility (0, Ability.AB00_NAME, Ability.AB00_REMINDER),
        new sAbility (1, Ability.AB01_NAME, Ability.AB01_REMINDER),
        new sAbility (2, Ability.AB02_NAME, Ability.AB02_REMINDER),
        new sAbility (3, Ability.AB03_NAME, Ability.AB03_REMINDER),
        new sAbility (4, Ability.AB04_NAME, Ability.AB04_REMINDER),
        new sAbility (5, Ability.AB05_NAME, Ability.AB05_REMINDER),
        new sAbility (6, Ability.AB06_NAME, Ability.AB06_REMINDER),
        new sAbility (7, Ability.AB07_NAME, Ability.AB07_REMINDER),
        new sAbility (8, Ability.AB08_NAME, Ability.AB08_REMINDER),
        new sAbility (9, Ability.AB09_NAME, Ability.AB09_REMINDER),
        new sAbility (10, Ability.AB10_NAME, Ability.AB10_REMINDER),
        new sAbility (11, Ability.AB11_NAME, Ability.AB11_REMINDER),
        new sAbility (12, Ability.AB12_NAME, Ability.AB12_REMINDER),
        new sAbility (13, Ability.AB13_NAME, Ability.AB13_REMINDER),
        new sAbility (14, Ability.AB14_NAME, Ability.AB14_REMINDER),
        new sAbility (15, Ability.AB15_NAME, Ability.AB15_REMINDER),
        new sAbility (16, Ability.AB16_NAME, Ability.AB16_REMINDER)
    };

    /// <summary>
    /// Seven entries in Id order from 0 to 6, matching EnumCollections; NONE has no entry here.
    /// </summary>
    public static readonly sCollection[] Collections = {
		new sCollection (0, Collection.C00_NAME), 
		new sCollection (1, Collection.C01_NAME), 
		new sCollection (2, Collection.C02_NAME), 
        new sCollection (3, Collection.C03_NAME),
        new sCollection (4, Collection.C04_NAME),
        new sCollection (5, Collection.C05_NAME),
        new sCollection (6, Collection.C06_NAME)
	};

    /// <summary>
    /// Ids 0 to 3 in order, matching EnumRarities. Description comes from R0x_DESC, which is empty
    /// for the three rarities other than _TEST.
    /// </summary>
    public static readonly sRarity[] Rarities = {
        new sRarity(0, Rarity.R00_DESC, Rarity.R00_UNBLOCKS, Rarity.R00_PRICE),
        new sRarity(1, Rarity.R01_DESC, Rarity.R01_UNBLOCKS, Rarity.R01_PRICE),
        new sRarity(2, Rarity.R02_DESC, Rarity.R02_UNBLOCKS, Rarity.R02_PRICE),
        new sRarity(3, Rarity.R03_DESC, Rarity.R03_UNBLOCKS, Rarity.R03_PRICE)
    };

    public static class Messages
    {
        /// <summary>
        /// Branches first on playerWins, then on enemy. _TEST, NONE or any value without a case
        /// falls to default. Example: GetResultTip(false, EnumEnemies.NORIS_ANDREEV) returns the
        /// tip about the unblockable ability.
        /// </summary>
        public static string GetResultTip(bool playerWins, GameConstants.EnumEnemies enemy)
        {
            if (playerWins)
            {
                switch (enemy)
                {
                    // In both branches, only the T_HAYDEN and F_HAYDEN results leave out the
                    // coloured TIP label.
                    case EnumEnemies.T_HAYDEN:
                        return "Has completado el tutorial.\nInicia tu viaje y enfrenta a los matemagos del mundo.";
                    case EnumEnemies.AMUNET_SIRA:
                        // The <color=#E9B947FF> tag is rich-text markup and \n breaks the line, so
                        // the label shows in colour only where the text is drawn with rich text
                        // enabled.
                        return "<color=#E9B947FF>TIP:</color> Al vencer por primera vez a un matemago, pasa por\nel editor de mazo para desbloquear sus cartas.";
                    case EnumEnemies.MAO_AN_XI:
                        return "<color=#E9B947FF>TIP:</color> Cada matemago tiene una dificultad mayor al anterior.\nAsegurate de planear bien tu estrategia.";
                    case EnumEnemies.FERNANDO_FABBRI:
                        return "<color=#E9B947FF>TIP:</color> ¿Te faltaron puntos matemagicos para jugar tus habilidades?\nUtiliza la parte de entrenamiento para mejorar tus conocimientos.";
                    case EnumEnemies.NORIS_ANDREEV:
                        return "<color=#E9B947FF>TIP:</color> ¿Tu oponente no tiene personajes en su campo?\n¡Invoca el personaje con mayor ataque en tu mano!";
                    case EnumEnemies.ALYSSA_PORTER:
                        return "<color=#E9B947FF>TIP:</color> ¿Tu personaje puede resistir otro ataque?\nUtiliza la habilidad de escudo divino.";
                    case EnumEnemies.F_HAYDEN:
                        return "Felicitaciones Matemago, tu camino en la orden matemagica recien empieza...";
                    default:
                        return "No entiendo como llegaste hasta aqui... eres muy habil.";
                }

            }
            else {
                switch (enemy)
                {
                    case EnumEnemies.T_HAYDEN:
                        return "¡Inténtalo de nuevo!\nConcentrate en mis indicaciones antes de jugar cada turno.";
                    case EnumEnemies.AMUNET_SIRA:
                        return "<color=#E9B947FF>TIP:</color> No olvides utilizar las habilidades de\ntus cartas. Toca una carta con habilidad,\nen el campo, para activarla.";
                    case EnumEnemies.MAO_AN_XI:
                        return "<color=#E9B947FF>TIP:</color> ¿Tus personajes no resisten\nlo suficiente en el campo?\nConsigue tarjetas con mayor defensa.";
                    case EnumEnemies.FERNANDO_FABBRI:
                        return "<color=#E9B947FF>TIP:</color> Tienes problemas controlando las\ncartas de tu oponente. Utiliza cartas con\nla habilidad congelar.";
                    case EnumEnemies.NORIS_ANDREEV:
                        return "<color=#E9B947FF>TIP:</color> ¿Tu oponente tiene personajes\npara bloquear y le quedan pocos puntos de duelo?\nUtiliza cartas con la habilidad Inbloqueable.";
                    case EnumEnemies.ALYSSA_PORTER:
                        return "<color=#E9B947FF>TIP:</color> ¿Tu oponente tiene un personaje con\n escudo divino? Utiliza Congelar o Arrollar para hacerle\ndaño directo a tu oponente.";
                    case EnumEnemies.F_HAYDEN:
                        return "Con esas habilidades, jamas\nlograrás pertenecer a la orden matemagica.\n¡Se creativo con tu mazo de cartas!";
                    default:
                        return "Admiro el esfuerzo que hiciste para llegar, pero espero que pongas ese mismo para ganar la proxima vez...";
                }
            }
        }
    }
}
