/*
 * Reads and removes Profile_BE records in the ZALDARO schema, wrapping each operation as a
 * DataService delegate run through GenericConnection. The two delete methods build a delegate that
 * first clears the per-profile tables (enemies defeated, cards unblocked, assignments, exercises)
 * and then the profiles. Each passes that delegate to TryRollableTransaction inside
 * GenericConnection. One method does this for every profile, the other for a single id.
 */
using System.Linq;
using System;
using UnityEngine;
using DRAVIVIA;

namespace ZALDARO
{
    public sealed class DaoProfile : BaseDAO<Profile_BE>
    {

        #region VARIABLES

        /// <summary>
        /// Class-name label put in front of the debug log messages from the delete methods.
        /// </summary>
        private static readonly string CN = OMUtilities.DebugClassNameLabel<DaoProfile>();
        #endregion

        #region CONSTRUCTOR
        public DaoProfile() : base(null, true, false) { }
        #endregion
        #region SELECT
        /// <summary>
        /// Gets a profile from the DB.
        /// </summary>
        /// <param name="id">Id of the profile in the DB.</param>
        /// <returns>The object with the id <paramref name="id"/>. Returns null if the object is not present.</returns>
        public override Profile_BE dbo_Select(int id)
        {
            System.Func<DataService, Profile_BE> selectTxScenario = new System.Func<DataService, Profile_BE>((DataService dao) =>
            {
                // A profile whose Deleted flag is 1 is reported as missing.
                return dao.Connection.Find<Profile_BE>(x => x.Id == id
                                                         && x.Deleted != 1);
            });

            return GenericConnection<Profile_BE>(selectTxScenario, "SelectNoDeleted");
        }

        #endregion

        #region DELETE 
        /// <summary>
        /// Counts the profiles whose id is 40 or lower.
        /// </summary>
        public int dbo_Count_Offline()
        {
            System.Func<DataService, int> deleteAll = new System.Func<DataService, int>((DataService dao) =>
            {
                // Only the id is tested, so rows with Deleted set to 1 are counted too. Example:
                // ids 12, 40 and 41 give 2.
                return dao.Connection.Table<Profile_BE>().Count(x => x.Id <= 40);
            });

            return GenericConnection<int>(deleteAll, null);
        }
        /// <summary>
        /// Empties the four per-profile tables and Profile_BE for all profiles. It returns true
        /// when every delete completes; otherwise the exception propagates.
        /// </summary>
        public bool dbo_Delete_ProfileAndRelatedData_All()
        {
            System.Func<DataService, bool> transaction = new System.Func<DataService, bool>((DataService dao) =>
            {
                bool error = false;
                try
                {
                    // Dependent tables are emptied before Profile_BE, so no step leaves
                    // per-profile rows whose profile is already gone.
                    dao.Connection.DeleteAll<Enemies_defeated_x_profile_BE>();
                    dao.Connection.DeleteAll<Cards_unblocked_x_profile_BE>();
                    dao.Connection.DeleteAll<Assignment_x_profile_BE>();
                    dao.Connection.DeleteAll<Exercise_x_profile_BE>();
                    dao.Connection.DeleteAll<Profile_BE>();

                }
                catch (System.Exception e)
                {
                    if (ProjectValues.AllowDebugging)
                        UnityEngine.Debug.Log(CN + "dbo_Delete_ProfileAndRelatedData_All(): Excepcion al eliminar: " + e.ToString());
                    error = true;
                    // The exception is rethrown after logging, so the lambda either returns true
                    // or throws. The failure reaches TryRollableTransaction instead of being
                    // swallowed here.
                    throw;
                }
                return !error;

            });

            return GenericConnection<bool>((DataService dao) =>
            {
                return TryRollableTransaction(dao, transaction);
            }, null);
        }

        /// <summary>
        /// Deletes the profile in the DB with the same id, together with its related data. Nothing is deleted if the id is not found in the DB.
        /// </summary>
        /// <param name="id_profile">Id of the Profile to delete in the DB.</param>
        public bool dbo_Delete_ProfileAndRelatedData(int id_profile)
        {
            System.Func<DataService, bool> transaction = new System.Func<DataService, bool>((DataService dao) =>
            {
                bool error = false;
                try
                {
                    // Same order as the delete-all variant, children first. An id with no rows
                    // deletes nothing and still returns true.
                    dao.Connection.Table<Enemies_defeated_x_profile_BE>().Delete(x => x.Id_profile == id_profile);
                    dao.Connection.Table<Cards_unblocked_x_profile_BE>().Delete(x => x.Id_profile == id_profile);
                    dao.Connection.Table<Assignment_x_profile_BE>().Delete(x => x.Id_profile == id_profile);
                    dao.Connection.Table<Exercise_x_profile_BE>().Delete(x => x.Id_profile == id_profile);
                    dao.Connection.Table<Profile_BE>().Delete(x => x.Id == id_profile);

                }
                catch (System.Exception e)
                {
                    if (ProjectValues.AllowDebugging)
                        UnityEngine.Debug.Log(CN + "dbo_Delete_ProfileAndRelatedData(): Excepcion al eliminar: " + e.ToString());
                    error = true;
                    throw;
                }
                return !error;
            });

            // The transaction delegate runs inside TryRollableTransaction on the same DataService
            // that GenericConnection provides.
            return GenericConnection<bool>((DataService dao) =>
            {
                return TryRollableTransaction(dao, transaction);
            }, null);
        }
        #endregion
    }
}
