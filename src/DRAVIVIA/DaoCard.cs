/*
 * Overrides the inherited single-row select so Card_BE lookups skip soft-deleted cards: a row with
 * the given id is found only while its deleted value differs from 1.
 */
using System;
using UnityEngine;
using System.Linq.Expressions;
using SQLite;

namespace DRAVIVIA
{
    public class DaoCard : BaseDAO<Card_BE>
    {
		#region Constructor

		public DaoCard()
			:base(null, true, false)
		{
		}

		#endregion

		public override Card_BE dbo_Select(int id)
		{			
			return GenericConnection<Card_BE>(dao => 
				{
					var x = Expression.Parameter(typeof(Card_BE), "x");
					// sqlite-net's Find with a predicate yields null when no row matches,
					// including a card whose deleted value is 1.
					return dao.Connection.Find<Card_BE>(        
						Expression.Lambda<Func<Card_BE, bool>>(
							Expression.AndAlso(
								Expression.Equal(Expression.Property(x, typeof(MasterBE).GetMethod("get_id")), Expression.Constant(id)),
								Expression.NotEqual(Expression.Property(x, typeof(MasterBE).GetMethod("get_deleted")), Expression.Constant(1))
							), x
						));							
				}, "SelectNoDeleted");
		}
    }
}
