/*
 * Gives ZALDARO a Card_BE data-access object whose behaviour comes wholly from BaseDAO.
 */
using UnityEngine;
using System.Linq.Expressions;
using SQLite;

namespace ZALDARO
{
    public class DaoCard : BaseDAO<Card_BE>
    {
		#region Constructor

		public DaoCard()
			:base(null, true, false)
		{ }

		#endregion
	}
}
