/*
 * Reads exercises while skipping rows whose Deleted is TRUE. The reads are a single-row select, a
 * select by assignment, and raw SQL joining Exercise_BE, Assignment_BE and Subject_BE. That SQL
 * filters by grade, subject and difficulty, and returns at most count rows.
 */
namespace ZALDARO {
	using System.Collections.Generic;
	using System.Linq;
	using SQLite;
    
	#pragma warning disable 162    
	public class DaoExercise : BaseDAO <Exercise_BE> {
		// *****************************************************************
		// Constructors
		// *****************************************************************
		public DaoExercise() : base (null, true, false) { }
		
		// *****************************************************************
		// CUSTOM QUERIES dbo database
		// *****************************************************************
        public override Exercise_BE dbo_Select(int id) {
            // Overriding dbo_Select makes callers of the base lookup get null for soft-deleted
            // exercises.
            return GenericConnection<Exercise_BE>(dao => dao.Connection.Find<Exercise_BE>(x => x.Id == id && x.Deleted != MasterBE.DeletedAuxEnum_State.TRUE), "SelectNoDeleted");
        }

        public List<Exercise_BE> dbo_Select_ByAssignmentId(int id_assignment) {
            return GenericConnection<List<Exercise_BE>>(dao => {
                IEnumerable<Exercise_BE> r = dao.Connection.Table<Exercise_BE>().Where(x => x.Id_assignment == id_assignment && x.Deleted != MasterBE.DeletedAuxEnum_State.TRUE);
                return new List<Exercise_BE>(r);
            });
        }

        public List<Exercise_BE> dbo_Select_ByGradeSubjectDiffAndCount(int count, string grade, int[] subjectIDs, int[] diffIDs) {
            return GenericConnection<List<Exercise_BE>>(dao => {
                // Values are bound through ? placeholders, so args must follow their order in the
                // text: grade first, then subject ids, then difficulty ids.
                string query = "select E.id,E.Id_assignment,E.Enunciate,E.Graphic_enunciate,E.Created,E.Modified,E.Deleted from Exercise_BE E"
                + ", Assignment_BE A, Subject_BE S where (E.Id_Assignment = A.Id) and (S.Id = A.id_subject) and (E.Deleted != " + (int) MasterBE.DeletedAuxEnum_State.TRUE + ") and (Grade = ?)";
                List<object> args = new List<object>();
                args.Add(grade);
                
                // An empty subjectIDs adds no clause, so all subjects match; ids 4 and 9 append "
                // and (S.Id = ? or S.Id = ?)".
                query += subjectIDs.Length > 0 ? " and (" : string.Empty;
                for (int i=0; i < subjectIDs.Length; i++) {
                    query += "S.Id = ?" + (i < subjectIDs.Length-1 ? " or " : ")");
                    args.Add(subjectIDs[i]);
                }
                
                query += diffIDs.Length > 0 ? " and (" : string.Empty;
                for (int i=0; i < diffIDs.Length; i++) {
                    // The same pattern filters A.Sub_id by diffIDs, closing the parenthesis after
                    // the last id.
                    query += "A.Sub_id = ?" + (i < diffIDs.Length-1 ? " or " : ")");
                    args.Add(diffIDs[i]);
                }

                // Rows sort by Sub_id, then subject id, both descending; RANDOM() only shuffles
                // ties. count is placed into LIMIT as text.
                query += " order by A.Sub_id DESC, S.Id DESC,RANDOM() LIMIT " + count;
                // The selected columns map onto Exercise_BE properties by name.
                IEnumerable <Exercise_BE> reads = dao.Connection.Query<Exercise_BE>(query, args.ToArray());
                return new List<Exercise_BE>(reads);
            });
        }
    }
	#pragma warning restore 162
}
