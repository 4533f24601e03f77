/*
 * Reads Cards_unblocked_x_profile_BE rows for a profile, counts deck copies of cards that have an
 * ability, and inserts batches of rows. Each query runs inside a delegate given to the inherited
 * GenericConnection. Filters on profile id and on Counter_deck greater than zero are built as
 * expression trees for sqlite-net. The counting method looks up each matched row's Card_BE by
 * primary key within that same delegate. Inserts pass the list through
 * ComSessionValues.CheckCardLibraryConsistencyAndFix before the inherited dbo_Insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;

namespace ZALDARO
{
	public sealed class DaoCards_unblocked_x_profile : BaseDAO<Cards_unblocked_x_profile_BE>
	{
		#region Constructor

		public DaoCards_unblocked_x_profile()
			:base(null, true, false)
		{ }

		#endregion
		#region Methods
		
		public List<Cards_unblocked_x_profile_BE> dbo_Select_ByProfileId(Int32 id_profile, Boolean onlyInDeck)
		{
			Func<DataService, List<Cards_unblocked_x_profile_BE>> selectByProfile = dao =>
			{
				var x = Expression.Parameter(typeof(Cards_unblocked_x_profile_BE), "x");

				// With onlyInDeck, rows must also have Counter_deck above zero; otherwise every
				// row for the profile matches.
				var cxup = (onlyInDeck) ?
					dao.Connection.Table<Cards_unblocked_x_profile_BE>().Where(
						Expression.Lambda<Func<Cards_unblocked_x_profile_BE, bool>>(
							Expression.AndAlso(
								Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_Id_profile")), Expression.Constant(id_profile)),
								Expression.GreaterThan(Expression.Property(x, typeof(Cards_unblocked_x_profile_BE).GetMethod("get_Counter_deck")), Expression.Constant(0))), x
						)
					) :
					dao.Connection.Table<Cards_unblocked_x_profile_BE>().Where(
						Expression.Lambda<Func<Cards_unblocked_x_profile_BE, bool>>(
							Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_Id_profile")), Expression.Constant(id_profile)), x));
				
				// Building the list runs the query here, inside the delegate, rather than when the
				// caller enumerates it.
				return new List<Cards_unblocked_x_profile_BE>(cxup); 
			};

			var ret = GenericConnection<List<Cards_unblocked_x_profile_BE>>(selectByProfile);

			return ret;
		}

		/// <summary>
		/// Cuenta cuántas habilidades tiene un profile en su mazo activo
		/// </summary>
		/// <param name="id_profile">Id del perfil</param>
		/// <returns>El número de habilidades que tiene en su mazo activo</returns>
		public int dbo_Count_CardsInDeckWithAbilities(Int32 id_profile)
		{
			Func<DataService, Int32> selectByProfile = dao =>
			{
				var x = Expression.Parameter(typeof(Cards_unblocked_x_profile_BE), "x");

				var uCards = dao.Connection.Table<Cards_unblocked_x_profile_BE>().Where(
					Expression.Lambda<Func<Cards_unblocked_x_profile_BE, bool>>(
						Expression.AndAlso(
							Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_Id_profile")), Expression.Constant(id_profile)),
							Expression.GreaterThan(Expression.Property(x, typeof(Cards_unblocked_x_profile_BE).GetMethod("get_Counter_deck")), Expression.Constant(0))), x
						)
					);

				var count = 0;

				// Each in-deck row triggers its own Find on Card_BE by primary key, so there is
				// one extra lookup per row.
				foreach (var cup in uCards)
				{
					var card = dao.Connection.Find<Card_BE>(cup.Id_card);

					if (card.Id_ability != 0)
					{
						// Adds the row's copy count rather than one. Example: counters of 3 and 1,
						// where only the first card has a nonzero Id_ability, give a result of 3.
						count += cup.Counter_deck;
					}
				}

				return count;
			};

			return GenericConnection<Int32>(selectByProfile);
		}

		public bool dbo_SafeInsert(List<Cards_unblocked_x_profile_BE> cardRegs)
		{
			// This check receives the list first, and dbo_Insert then receives the same list
			// object.
			ComSessionValues.CheckCardLibraryConsistencyAndFix(cardRegs);
			return dbo_Insert(cardRegs);
		}
		#endregion
	}
}
