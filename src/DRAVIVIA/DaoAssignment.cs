/*
 * Data access for Assignment_BE rows and the rows that depend on them. The select methods return
 * assignments filtered by id, grade and subject, subject with advice, or allow mode, and skip rows
 * whose deleted flag equals 1. The delete methods remove rows physically and ignore that flag.
 * Each operation is a lambda over a DataService that GenericConnection runs under a label. The two
 * multi-table deletes also pass through TryRollableTransaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVIVIA {
    public class DaoAssignment : BaseDAO<Assignment_BE> {

        public DaoAssignment () : base (null, true, false) {

        }

        #region Select

        /// <summary>
        /// Find returns a single match for the id, and only when its deleted value is not exactly
        /// 1.
        /// </summary>
        public override Assignment_BE dbo_Select (int id) {
            return GenericConnection<Assignment_BE> (dao => dao.Connection.Find<Assignment_BE> (x => x.id == id && x.deleted != 1), "SelectNoDeleted");
        }

        /// <summary>
        /// Both filters must match exactly, so a grade of "3" does not match "03".
        /// </summary>
        public List<Assignment_BE> dbo_Select_ByGradeAndSubjectId (string grade, int id_subject) {
            Func<DataService, List<Assignment_BE>> transaction = dao =>
                new List<Assignment_BE>(
                    dao.Connection.Table<Assignment_BE>().Where(x =>
												x.grade == grade &&
												x.id_subject == id_subject &&
												x.deleted != 1)
				);

            return GenericConnection<List<Assignment_BE>>(transaction, "SelectCustom");
        }

        /// <summary>
        /// An id_advice of 0 counts as having no advice.
        /// </summary>
        public List<Assignment_BE> dbo_Select_BySubjectWithAdvice (int id_subject) {
            Func<DataService, List<Assignment_BE>> transaction = dao =>
                new List<Assignment_BE>(
                    dao.Connection.Table<Assignment_BE>().Where(x => 
												x.id_subject == id_subject &&
												x.id_advice != 0 &&
                                                x.deleted != 1)
				);

            return GenericConnection<List<Assignment_BE>>(transaction, "SelectCustom");
        }

        public List<Assignment_BE> dbo_Select_ByAllowMode (int allowMode) {
            Func<DataService, List<Assignment_BE>> transaction = dao =>
                new List<Assignment_BE>(
                    dao.Connection.Table<Assignment_BE>().Where(x => x.allowed_for_all == allowMode && x.deleted != 1)
				);

            return GenericConnection<List<Assignment_BE>>(transaction, "dbo_Select_ByAllowMode");
        }

        #endregion

        #region Delete

        /// <summary>
        /// This field is set only by dbo_Delete_AllRelatedOrphans, which builds the lambda once and
        /// reuses it. The local variable of the same name in dbo_Delete_AllRelated_ByAllowMode is a
        /// separate value.
        /// </summary>
        static Func<DataService, bool> transaction;

        internal bool dbo_Delete_ByAllowMode (int allowMode) {
            // The result is true only if at least one row was removed. Child exercises and link
            // rows are left in place.
            return GenericConnection<bool> (dao => dao.Connection.Table<Assignment_BE> ().Delete (x => x.allowed_for_all == allowMode) > 0, "dbo_Delete_ByAllowMode");
        }

        public bool dbo_Delete_AllRelated_ByAllowMode (int allowMode) {
            Func<DataService, bool> transaction = delegate (DataService dao) {
	            // Assignment ids and exercise ids are copied into lists before any delete runs.
	            // Once the exercises are gone, their alternatives can no longer be traced through
	            // them.
	            List<int> asgmIds = new List<int>(dao.Connection.Table<Assignment_BE>().Where(reg => reg.allowed_for_all == allowMode).Select(reg => reg.id));

	            List<int> exerIds = new List<int>(
		            dao.Connection.Table<Exercise_BE>().Where(reg => asgmIds.Contains(reg.id_assignment)).Select(reg => reg.id)
                );

	            // Rows are deleted from the leaves up: alternatives, then exercises, then the link
	            // tables, then the assignments.
	            dao.Connection.Table<Alternative_BE>().Delete(reg => exerIds.Contains(reg.id_exercise));
	            dao.Connection.Table<Exercise_BE>().Delete(reg => asgmIds.Contains(reg.id_assignment));

                dao.Connection.Table<Assignment_x_classroom_BE>().Delete(reg => asgmIds.Contains(reg.id_assignment));
                dao.Connection.Table<Assignment_x_profile_BE>().Delete(reg => asgmIds.Contains(reg.id_assignment));

                dao.Connection.Table<Assignment_BE>().Delete(reg => asgmIds.Contains(reg.id));

                return true;
            };

            return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "DeleteAllRelatedByAllowMode" );
        }

        public bool dbo_Delete_AllRelatedOrphans() {
	        if (transaction == null) {
		        transaction = dao => {
			        // The first pass removes alternatives whose exercise no longer exists.
			        List<int> exerIds = new List<int>(dao.Connection.Table<Exercise_BE>().Select(reg => reg.id));

			        dao.Connection.Table<Alternative_BE>().Delete(reg => !exerIds.Contains(reg.id_exercise));

			        List<int> asgmIds = new List<int>(dao.Connection.Table<Assignment_BE>().Select(reg => reg.id));

			        // The second pass finds exercises whose assignment is missing. For example, an
			        // exercise 9 that points to a missing assignment 5 is deleted together with
			        // its alternatives.
			        exerIds = new List<int>(
				        dao.Connection.Table<Exercise_BE>().Where(reg => !asgmIds.Contains(reg.id_assignment)).Select(reg => reg.id)
			        );

			        dao.Connection.Table<Alternative_BE>().Delete(reg => exerIds.Contains(reg.id_exercise));
			        dao.Connection.Table<Exercise_BE>().Delete(reg => exerIds.Contains(reg.id));

			        // Assignments are never deleted here. Only link rows that point to missing
			        // assignments are removed.
			        dao.Connection.Table<Assignment_x_classroom_BE>().Delete(reg => !asgmIds.Contains(reg.id_assignment));
			        dao.Connection.Table<Assignment_x_profile_BE>().Delete(reg => !asgmIds.Contains(reg.id_assignment));

			        return true;
		        };
	        }

	        return GenericConnection<bool>(dao => TryRollableTransaction(dao, transaction), "DeleteAllRelatedOrphans" );
        }

        #endregion

    }

}
