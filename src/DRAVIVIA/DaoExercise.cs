/*
 * Builds exercise queries for the DRAVIVIA schema and passes each to GenericConnection as a
 * DataService delegate with a label. dbo_Select_ByCountAndEnemy turns the enemy into a difficulty
 * filter, splices it into raw SQL and returns a random set of exercises ordered by difficulty.
 */
using System.Linq;
using System.Collections.Generic;
using DRAVIVIA;

namespace DRAVIVIA
{
    /// <summary>
    /// Data access for Exercise_BE rows in the DRAVIVIA schema; reads skip rows whose deleted flag is
    /// 1.
    /// </summary>
    public class DaoExercise : BaseDAO<Exercise_BE>
    {
        public DaoExercise() : base(null, true, false) { }


        public override Exercise_BE dbo_Select(int id)
        {
            System.Func<DataService, Exercise_BE> selectExercise = new System.Func<DataService, Exercise_BE>((DataService dao) =>
            {
                // A row whose deleted flag is 1 counts as absent even when the id matches.
                return dao.Connection.Find<Exercise_BE>(x => x.id == id
                                                                && x.deleted != 1);
            });

            return GenericConnection<Exercise_BE>(selectExercise, "SelectNoDeleted");
        }

        public List<Exercise_BE> dbo_Select_ByAssignmentId(int id_assignment)
        {
            System.Func<DataService, List<Exercise_BE>> selectExercises = new System.Func<DataService, List<Exercise_BE>>((DataService dao) =>
            {
                var query = dao.Connection.Table<Exercise_BE>().Where(x => x.id_assignment == id_assignment && x.deleted != 1);
                return new List<Exercise_BE>(query);
            });

            return (GenericConnection<List<Exercise_BE>>(selectExercises, "SelectAsignment"));
        }

        public List<Exercise_BE> dbo_Select_ByCountAndEnemy(int count, GameConstants.EnumEnemies enemy)
        {
            System.Func<DataService, List<Exercise_BE>> selectExercises = new System.Func<DataService, List<Exercise_BE>>((DataService dao) =>
            {
                // Exercises at this difficulty or above are grouped per assignment in the SQL
                // below, while lower ones stay per exercise.
                const int KEY_difficultyOver = 4;
                string whereExpression;
                // Each enemy pairs a low difficulty with the one three higher. For example,
                // FERNANDO_FABBRI allows 2 or 5, and T_HAYDEN allows only 1.
                switch (enemy)
                {
                    case GameConstants.EnumEnemies.T_HAYDEN:
                        whereExpression = "A.difficulty = 1";
                        break;
                    case GameConstants.EnumEnemies.AMUNET_SIRA:
                    case GameConstants.EnumEnemies.MAO_AN_XI:
                        whereExpression = "A.difficulty = 1 or A.difficulty = 4";
                        break;
                    case GameConstants.EnumEnemies.FERNANDO_FABBRI:
                    case GameConstants.EnumEnemies.NORIS_ANDREEV:
                        whereExpression = "A.difficulty = 2 or A.difficulty = 5";
                        break;
                    case GameConstants.EnumEnemies.ALYSSA_PORTER:
                    case GameConstants.EnumEnemies.F_HAYDEN:
                        whereExpression = "A.difficulty = 3 or A.difficulty = 6";
                        break;
                    default:
                        whereExpression = string.Empty;
                        break;
                }

                // The inner select joins exercises to assignments, drops deleted rows on both
                // sides and applies the difficulty filter. The group key keeps each exercise below
                // 4 apart but folds all of an assignment's exercises at 4 or above into one row.
                // The groups are then shuffled, cut to count and sorted by difficulty. Example:
                // MAO_AN_XI with count 3, two difficulty-1 exercises and one assignment holding
                // three difficulty-4 exercises gives four candidates, and three are returned.
                string SQLquery =
                        @"select * from Exercise_BE where id in 
                (
	                select id from 
	                (
		                select * from 
		                (
			                select id_assignment, E.id, A.difficulty from Exercise_BE E, Assignment_BE A where
			                (E.id_assignment = A.id) and(E.deleted != ?) and(A.deleted != ?) and
                    (" + whereExpression + 
                    @")
			                order by E.id desc
		                )
		                group by (case when difficulty < ? then 'e' || id else 'a' || id_assignment end)
		                order by random() limit ?
	                )
	                order by difficulty
                );";

                // Arguments fill the placeholders in order: 1 and 1 for the two deleted checks,
                // KEY_difficultyOver for the group split, and count for the limit.
                var result = dao.Connection.Query<Exercise_BE>(SQLquery, 1, 1, KEY_difficultyOver, count);

                return result;
            });

            return GenericConnection<List<Exercise_BE>>(selectExercises, "Select_ByCountAndEnemy");
        }

    }
}
