/*
 * Data access for profile rows. It adds a select by id that hides soft-deleted profiles, a count
 * and an id lookup bounded by fixed id limits, and deletions that clear profiles together with
 * their dependent rows. The multi-table deletes run through TryRollableTransaction, so an
 * exception in any step rolls back the whole batch where transactions are available.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;

namespace DRAVIVIA
{
    public sealed class DaoProfile : BaseDAO<Profile_BE>
    {
        private static readonly string CN = OMUtilities.DebugClassNameLabel<DaoProfile>();

        /// <summary>
        /// Uses the base defaults: database name null, tick-based times, and a new connection per
        /// call.
        /// </summary>
        public DaoProfile() : base() { }

        /// <summary>
        /// Returns null both for a missing id and for a profile whose deleted flag is 1.
        /// </summary>
        public override Profile_BE dbo_Select(int id)
        {
            return GenericConnection<Profile_BE>((dao) => dao.Connection.Find<Profile_BE>(x => x.id == id && x.deleted != 1), "SelectNoDeleted");
        }

        public int dbo_Count_Offline()
        {
            // Counts profiles whose id is 40 or below.
            Func<DataService, int> transaction = (dao) => dao.Connection.Table<Profile_BE>().Count(x => x.id <= 40);
            return GenericConnection<int>(transaction, "CountOffline");
        }

        /// <summary>
        /// Builds SQL text for the highest id not above 1000. The [0] throws when no such row
        /// exists, and GenericConnection rethrows that to the caller.
        /// </summary>
        public int dbo_Get_Lastest_Id()
        {
            Func<DataService, int> transaction = (dao) => dao.Connection.Query<Profile_BE>("select * from Profile_BE" +
                           " where id <= " + 1000 +
                            " Order by id DESC Limit 1")[0].id;
            return GenericConnection<int>(transaction, "GetLastestID");
        }

        /// <summary>
        /// Clears the four child tables before Profile_BE. Any exception is rethrown, which rolls
        /// the whole set back inside the transaction.
        /// </summary>
        public bool dbo_Delete_ProfileAndRelatedData_All()
        {
            Func<DataService, bool> transaction = (dao) =>
            {
                bool error = false;
                try
                {
                    dao.Connection.DeleteAll<Enemies_defeated_BE>();
                    dao.Connection.DeleteAll<Cards_unblocked_x_profile_BE>();
                    dao.Connection.DeleteAll<Assignment_x_profile_BE>();
                    dao.Connection.DeleteAll<Exercise_x_profile_BE>();
                    dao.Connection.DeleteAll<Profile_BE>();
                }
                catch (Exception e)
                {
                    if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_Delete_ProfileAndRelatedData_All(): Excepcion al eliminar: " + e.ToString());
                    error = true;
                    throw;
                }
                return !error;
            };
            return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "DeleteAllRelated");
        }

        public bool dbo_Delete_ProfileAndRelatedData(int id_profile)
        {
            Func<DataService, bool> transaction = (dao) =>
            {
                bool isWhateverTheError = false;
                try
                {
                    // Read before the deletes so the profile's classroom id is still available for
                    // the check below.
                    Profile_BE profile = dao.Connection.Find<Profile_BE>(id_profile);
                    dao.Connection.Table<Enemies_defeated_BE>().Delete(x => x.id_profile == id_profile);
                    dao.Connection.Table<Assignment_x_profile_BE>().Delete(x => x.id_profile == id_profile);
                    dao.Connection.Table<Profile_BE>().Delete(x => x.id == id_profile);

                    // The profile's own classroom rows go with it, unless another profile on the
                    // device is still in that classroom.
                    if (profile != null && dao.Connection.Table<Profile_BE>().Count(x => x.id_classroom == profile.id_classroom) == 0)
                    {
                        // Removes only assignment rows whose deleted value is 0 and classrooms
                        // whose grade is 0; other rows with that classroom id stay.
                        dao.Connection.Table<Assignment_x_classroom_BE>().Delete(x => x.deleted == 0 && x.id_classroom == profile.id_classroom);
                        dao.Connection.Table<Classroom_BE>().Delete(x => x.grade == 0 && x.id == profile.id_classroom);
                    }
                }
                catch (Exception e)
                {
                    if (ProjectValues.AllowDebugging) Debug.Log(CN + "dbo_Delete_ProfileAndRelatedData(): Excepcion al eliminar: " + e.ToString());
                    isWhateverTheError = true;
                    throw;
                }
                return !isWhateverTheError;
            };
            return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "DeleteRelated");
        }
    }
}
