/*
 * Holds a contest's profile record and its adventure card library. ContestClass exposes the
 * profile's points, score, last enemy defeated and last collection unlocked through pass-through
 * properties, so ContestProfile must be set before any of them is used. ContestAdventureClass
 * builds a card library with one entry for each card that DaoCard returns, either as a starter set
 * or from per-card counters supplied by a deck editor.
 */
using System.Collections.Generic;

namespace DRAVIVIA {
    /// <summary>
    /// Clase global de un concurso, consiste en datos principales del acceso, perfil del concurso y aventura del concurso.
    /// </summary>
    public class ContestClass
    {
        public Contest_x_profile_BE ContestProfile { get; set; }
        public int AccumulatedMagicPoints
        {
            get
            {
                return ContestProfile.Profile_AccumulatedMagicPoints;
            }
            set
            {
                ContestProfile.Profile_AccumulatedMagicPoints = value;
            }
        }
        public float TotalScore
        {
            get
            {
                return ContestProfile.score;
            }
            set
            {
                ContestProfile.score = value;
            }
        }
        /// <summary>
        /// The adventure counts as complete once the last enemy defeated reaches 7 or more.
        /// </summary>
        public bool IsAdventureComplete {
            get {
                return ContestProfile.last_enemy_defeated >= 7;
            }
        }
        public int LastEnemyDefeated
        {
            get
            {
                return ContestProfile.last_enemy_defeated;
            }
            set
            {
                // Values below 1 are stored as 1, so setting 0 or -3 leaves last_enemy_defeated at
                // 1.
                ContestProfile.last_enemy_defeated = value >= 1 ? value : 1;
            }
        }
        public int LastCollectionUnlocked
        {
            get
            {
                return ContestProfile.Last_collection_unlocked;
            }
            set
            {
                ContestProfile.Last_collection_unlocked = value;
            }
        }
        public ContestAdventureClass ContestAdventure;
        
        public static implicit operator ContestClass(SimpleJSON.JSONNode jN)
        {
            return new ContestClass();
        }
    }

    /// <summary>
    /// Clase de aventura del concurso, contiene la biblioteca de cartas principalmente.
    /// </summary>
    public class ContestAdventureClass
    {
        public List<Cards_unblocked_x_profile_BE> CardLibrary;

        /// <summary>
        /// With the default resetCardLibrary of true, any passed list is ignored and a starter
        /// library is generated; a supplied list is kept only when reset is false and the list is
        /// not null.
        /// </summary>
        public ContestAdventureClass(bool resetCardLibrary = true, List<Cards_unblocked_x_profile_BE> cardLibrary = null)
        {
            if (resetCardLibrary || cardLibrary == null)
            {
                CardLibrary = GenerateStarterLibrary();
            }
            else
            {
                CardLibrary = cardLibrary;
            }
        }

        /// <summary>
        /// Both arrays are read by the position of each card in the DaoCard result, so they need at
        /// least as many entries as that list, in the same order; cardsUnlocked[0] goes to the
        /// first card returned.
        /// </summary>
        public static List<Cards_unblocked_x_profile_BE> GenerateLibraryFromDeckEditor(int[] cardsUnlocked, int[] cardsOnDeck)
        {
            List<Card_BE> cards = new DaoCard().dbo_Select_All();    
            List<Cards_unblocked_x_profile_BE> library = new List<Cards_unblocked_x_profile_BE>();

            for (int i = 0; i < cards.Count; i++)
            {
                Cards_unblocked_x_profile_BE c = new Cards_unblocked_x_profile_BE();
                c.id_card = cards[i].id;
                c.counter_unblocks = cardsUnlocked[i];
                c.counter_deck = cardsOnDeck[i];
                library.Add(c);
            }

            return library;
        }

        public static List<Cards_unblocked_x_profile_BE> GenerateStarterLibrary()
        {
            List<Card_BE> cards = new DaoCard().dbo_Select_All();
            List<Cards_unblocked_x_profile_BE> library = new List<Cards_unblocked_x_profile_BE>();
            for (int i=0; i<cards.Count; i++)
            {
                Cards_unblocked_x_profile_BE c = new Cards_unblocked_x_profile_BE();
                c.id_card = cards[i].id;
                c.counter_unblocks = cards[i].MaxUnblocks;
                c.id_card = cards[i].id;
                // Default initial cards
                switch (c.id_card)
                {
                    case 32:
                    case 33:
                    case 34:
                        c.counter_deck = 1;
                        break;
                    case 35:
                    case 38:
                        c.counter_deck = 2;
                        break;
                    case 36:
                        c.counter_deck = 3;
                        break;
                    default:
                        break;
                }
                library.Add(c);
            }

            return library;
        }
    }
}
