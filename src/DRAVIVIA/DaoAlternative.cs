using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVIVIA
{
    public class DaoAlternative : BaseDAO<Alternative_BE>
    {
        public DaoAlternative() : base(null, true, false) { }

        public override Alternative_BE dbo_Select(int id)
        {
            // Deleted is tested as not equal to 1, so any other value, including zero, counts as
            // live.
            return GenericConnection(dao => dao.Connection.Find<Alternative_BE>(x => x.id == id && x.deleted != 1), "SelectNoDeleted");
        }

        public List<Alternative_BE> dbo_Select_ByExerciseId(int id_exercise)
        {
            // The query runs when the list is built, before the connection is handed back.
            Func<DataService, List<Alternative_BE>> q = dao => new List<Alternative_BE>(dao.Connection.Table<Alternative_BE>().Where(x => x.id_exercise == id_exercise));
            return GenericConnection(q, description: "SelectExercise");
        }
    }
}
