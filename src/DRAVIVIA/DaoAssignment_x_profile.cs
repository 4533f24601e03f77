/*
 * Reads, inserts and deletes Assignment_x_profile_BE rows through sqlite-net. Each method wraps
 * its work in a delegate that it hands, sometimes with a label string, to the inherited
 * GenericConnection. Most filters are hand-built expression trees over property getters, which
 * sqlite-net's Table<T>().Where turns into SQL. One method instead runs a raw grouped SQL query
 * and subtracts that result from another method's output. Results are copied into new lists inside
 * each delegate, so the query runs there and not later, when the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Linq.Expressions;
using SQLite;

namespace DRAVIVIA
{
	public sealed class DaoAssignment_x_profile : BaseDAO<Assignment_x_profile_BE>
	{
		#region Constructor

		public DaoAssignment_x_profile()
			:base(null, true, false)
		{ }

		#endregion
		#region Methods

		public List<Assignment_x_profile_BE> dbo_Select_ByProfileId(Int32 id_profile)
		{
			return GenericConnection<List<Assignment_x_profile_BE>>(
				dao => { 
					// The same ParameterExpression x is used both for the getter access and as the
					// lambda's parameter, which is what binds them. Expression.Property takes the
					// id_profile getter MethodInfo as declared on ProfileTransactionalBE.
					var x = Expression.Parameter(typeof(Assignment_x_profile_BE), "x");
					return new List<Assignment_x_profile_BE>(
						dao.Connection.Table<Assignment_x_profile_BE>()
						.Where(Expression.Lambda<Func<Assignment_x_profile_BE, bool>>(
							Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_id_profile")), Expression.Constant(id_profile)), x
						))
					); 
				}, "SelectByProfile");
		}

		/// <summary>
		/// Keeps rows whose completed value is anything but 100 and whose created time is strictly
		/// before splitTime. The constant is typed Int32 so both operands of NotEqual have the same
		/// type.
		/// </summary>
		public List<Assignment_x_profile_BE> dbo_Select_All_NonCompleted_OlderThan(DateTime splitTime)
		{
			return GenericConnection<List<Assignment_x_profile_BE>>(
				dao => { 
					var x = Expression.Parameter(typeof(Assignment_x_profile_BE), "x");
					return new List<Assignment_x_profile_BE>(
						dao.Connection.Table<Assignment_x_profile_BE>()
						.Where(Expression.Lambda<Func<Assignment_x_profile_BE, bool>>(
							Expression.AndAlso(
								Expression.NotEqual(Expression.Property(x, typeof(Assignment_x_profile_BE).GetMethod("get_completed")), Expression.Constant(100, typeof(Int32))),
								Expression.LessThan(Expression.Property(x, typeof(TransactionalBE).GetMethod("get_created")), Expression.Constant(splitTime))),
								x
						))
					); 
				}, "SelectOlder");
		}

		/// <summary>
		/// Matches one profile's rows created strictly after splitTime, whatever their completed
		/// value. A row created exactly at splitTime fails this test and also fails the LessThan
		/// tests used elsewhere in this class.
		/// </summary>
		public List<Assignment_x_profile_BE> dbo_Select_All_NewerThan_ByProfileId(Int32 id_profile, DateTime splitTime)
		{
			return GenericConnection<List<Assignment_x_profile_BE>>(
				dao => { 
					var x = Expression.Parameter(typeof(Assignment_x_profile_BE), "x");
					return new List<Assignment_x_profile_BE>(
						dao.Connection.Table<Assignment_x_profile_BE>()
						.Where(Expression.Lambda<Func<Assignment_x_profile_BE, bool>>(
							Expression.AndAlso(
								Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_id_profile")), Expression.Constant(id_profile)),
								Expression.GreaterThan(Expression.Property(x, typeof(TransactionalBE).GetMethod("get_created")), Expression.Constant(splitTime))),
								x
						))
					);
				}, "SelectNewerByProfile");
		}

		/// <summary>
		/// Two nested AndAlso nodes join three tests: the profile matches, completed equals 100,
		/// and created is after splitTime.
		/// </summary>
		public List<Assignment_x_profile_BE> dbo_Select_All_CompletedAndNewerThan_ByProfileId(Int32 id_profile, DateTime splitTime)
		{
			return GenericConnection<List<Assignment_x_profile_BE>>(
				dao => { 
					var x = Expression.Parameter(typeof(Assignment_x_profile_BE), "x");
					return new List<Assignment_x_profile_BE>(
						dao.Connection.Table<Assignment_x_profile_BE>()
						.Where(Expression.Lambda<Func<Assignment_x_profile_BE, bool>>(
							Expression.AndAlso(
								Expression.AndAlso(
									Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_id_profile")), Expression.Constant(id_profile)),
									Expression.Equal(Expression.Property(x, typeof(Assignment_x_profile_BE).GetMethod("get_completed")), Expression.Constant(100, typeof(Int32)))),
								Expression.GreaterThan(Expression.Property(x, typeof(TransactionalBE).GetMethod("get_created")), Expression.Constant(splitTime))),
							x
						))
					); 
				}, "SelectNewerCompletedByProfile");
		}

		/// <summary>
		/// Covers rows of every profile with completed equal to 100 and created strictly before
		/// splitTime.
		/// </summary>
		public List<Assignment_x_profile_BE> dbo_Select_All_Completed(DateTime splitTime)
		{
			return GenericConnection<List<Assignment_x_profile_BE>>(
				dao => { 
					var x = Expression.Parameter(typeof(Assignment_x_profile_BE), "x");
					return new List<Assignment_x_profile_BE>(
						dao.Connection.Table<Assignment_x_profile_BE>()
						.Where(Expression.Lambda<Func<Assignment_x_profile_BE, bool>>(
							Expression.AndAlso(
								Expression.Equal(Expression.Property(x, typeof(Assignment_x_profile_BE).GetMethod("get_completed")), Expression.Constant(100, typeof(Int32))),
								Expression.LessThan(Expression.Property(x, typeof(TransactionalBE).GetMethod("get_created")), Expression.Constant(splitTime))),
								x
						))
					); 
				}, "SelectAllCompleted_WithSplitTime");
		}

		/// <summary>
		/// Uses an ordinary lambda instead of a hand-built tree, which sqlite-net translates in the
		/// same way. This list is also the starting set for
		/// dbo_Select_All_Completed_And_Repeated_Except_Lastest.
		/// </summary>
		public List<Assignment_x_profile_BE> dbo_Select_All_Completed()
		{
			return GenericConnection<List<Assignment_x_profile_BE>>(dao => 
			{
				return new List<Assignment_x_profile_BE>(dao.Connection.Table<Assignment_x_profile_BE>()
					.Where(x => x.completed == 100)
				);
			}, "SelectAllCompleted");
		}

		public List<Assignment_x_profile_BE> dbo_Select_All_Completed_And_Repeated_Except_Lastest() 
		{ 
			Func<DataService, List<Assignment_x_profile_BE>> query = (dao) =>
			{
				// Groups completed rows by profile and assignment and keeps only groups with more
				// than one row. SQLite fills bare columns such as id from the row holding
				// max(created), so each returned entity carries the id of its group's newest row.
				var statement = "select id, id_assignment, id_profile, completed, max(created) as created, exercise_state " +
								"from Assignment_x_profile_BE a where a.completed = " + 100 + " group by a.id_profile, a.id_assignment " +
								"having count(*) > 1;";
									
				var asms = dao.Connection.Query<Assignment_x_profile_BE>(statement);

				return new List<Assignment_x_profile_BE>(asms);
			};

			List<Assignment_x_profile_BE> lastestCompleted = GenericConnection<List<Assignment_x_profile_BE>>(query, "SelectLastestCompleted - SelectAllCompletedAndRepeatedExceptLastest");

			List<Assignment_x_profile_BE> ret = dbo_Select_All_Completed();

			// Drops each completed row whose id is among the newest-per-group ids. For example, if
			// profile 1 completed assignment 2 in rows 5 and 9, and row 9 is newer, the grouped
			// query yields id 9 and the result keeps row 5 but not row 9.
			ret.RemoveAll(asm => lastestCompleted.Exists(l => l.id == asm.id));

			return ret;
		}

		public bool dbo_SafeInsert(Int32 id_assignment, Int32 id_profile, DateTime created)
		{
			Func<DataService, bool> safeInsert = (dao) => 
				{
					var x = Expression.Parameter(typeof(Assignment_x_profile_BE), "x");

					// Find returns the first row that matches both id_assignment and id_profile,
					// or null if none does, so that pair acts as the duplicate key.
					var abe = dao.Connection.Find<Assignment_x_profile_BE>(
						Expression.Lambda<Func<Assignment_x_profile_BE, bool>>(
							Expression.AndAlso(
								Expression.Equal(Expression.Property(x, typeof(Assignment_x_profile_BE).GetMethod("get_id_assignment")), Expression.Constant(id_assignment)),
								Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_id_profile")), Expression.Constant(id_profile))), 
								x
						)
					);
					// An existing pair counts as success and nothing is written, so two calls with
					// the same ids leave a single row.
					if (abe != null)
						return true;

					// Only the two ids and created are set here.
					abe = new Assignment_x_profile_BE()
					{
						id_assignment = id_assignment,
						id_profile = id_profile,
						created = created
					};
					// Insert returns the number of rows added, so zero maps to false.
					return (dao.Connection.Insert(abe) != 0);
				};

			// The lookup and the insert run inside one delegate, so both use the same
			// dao.Connection.
			return base.GenericConnection<bool>(safeInsert);
		}

		public bool dbo_Delete_ByProfileId(Int32 id_profile)
		{
			Func<DataService, bool> delete = (dao) =>
				{
					var x = Expression.Parameter(typeof(Assignment_x_profile_BE), "x");
					
					// TableQuery.Delete returns the count of removed rows, so the result is false
					// whenever no row has that id_profile.
					return dao.Connection.Table<Assignment_x_profile_BE>()
						.Delete((Expression.Lambda<Func<Assignment_x_profile_BE, bool>>(
							Expression.Equal(Expression.Property(x, typeof(ProfileTransactionalBE).GetMethod("get_id_profile")), Expression.Constant(id_profile)), x
						))
					) > 0;
				};

			return GenericConnection<bool>(delete);
		}
		#endregion
	}
}
