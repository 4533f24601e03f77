/*
 * Reads and writes per-profile rows of unlocked cards, with each query run inside BaseDAO's
 * GenericConnection, which hands the lambda a dao whose Connection is queried through SQLite table
 * and find calls. Rows can be selected for a profile, optionally only those in the deck. Deck
 * copies of cards with an ability can be summed, and lists are inserted after a consistency pass.
 */
namespace DRAVIVIA {
	using System.Collections.Generic;
	using System.Linq;
	using SQLite;
    
	#pragma warning disable 162    
	public sealed class DaoCards_unblocked_x_profile : BaseDAO <Cards_unblocked_x_profile_BE> {
		// *****************************************************************
		// Constructors
		// *****************************************************************
		public DaoCards_unblocked_x_profile() : base (null, true, false) { }
		
		// *****************************************************************
		// CUSTOM QUERIES dbo database
		// *****************************************************************
        public List<Cards_unblocked_x_profile_BE> dbo_Select_ByProfileId(int id_profile, bool onlyInDeck) {
            return GenericConnection<List<Cards_unblocked_x_profile_BE>>(dao => {
                IEnumerable<Cards_unblocked_x_profile_BE> r;
                // onlyInDeck keeps only rows whose counter_deck is above zero, that is, cards
                // placed in the deck at least once.
                if (onlyInDeck)
                    r = dao.Connection.Table<Cards_unblocked_x_profile_BE>().Where(x => x.id_profile == id_profile && x.counter_deck > 0);
                else
                    r = dao.Connection.Table<Cards_unblocked_x_profile_BE>().Where(x => x.id_profile == id_profile);

                // Copying into a List runs the deferred table query while the connection is still
                // held by GenericConnection.
                return new List<Cards_unblocked_x_profile_BE>(r);
            });
        }

        public int dbo_Count_CardsInDeckWithAbilities(int id_profile) {
            return GenericConnection<int>(dao => {
                IEnumerable<Cards_unblocked_x_profile_BE> r = dao.Connection.Table<Cards_unblocked_x_profile_BE>().Where(x => x.id_profile == id_profile && x.counter_deck > 0);
                int count = 0;
                // The method sums copies, not distinct cards: rows with counter_deck 3 and 2 whose
                // cards have id_ability 7 and 0 give 3. Each row costs one Find on Card_BE by
                // id_card.
                foreach (var cardUnlocked in r) {
                    Card_BE card = dao.Connection.Find<Card_BE>(cardUnlocked.id_card);
                    if (card.id_ability != 0) {
                        count += cardUnlocked.counter_deck;
                    }
                }

                return count;
            });
        }

        public bool dbo_SafeInsert(List<Cards_unblocked_x_profile_BE> cardRegs) {
            // The list goes through ComSessionValues.CheckCardLibraryConsistencyAndFix before
            // dbo_Insert, so whatever that call changes in the list is what gets stored.
            ComSessionValues.CheckCardLibraryConsistencyAndFix(cardRegs);
            return dbo_Insert(cardRegs);
        }
    }
	#pragma warning restore 162
}
