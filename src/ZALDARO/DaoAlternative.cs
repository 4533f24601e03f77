using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALDARO
{
    public class DaoAlternative : BaseDAO<Alternative_BE>
    {
        public DaoAlternative() : base(null, true, false) { }

        public override Alternative_BE dbo_Select(int id)
        {
            // Find returns the first match or null, so an option marked deleted comes back as
            // null, just like a missing id.
            return GenericConnection(dao => dao.Connection.Find<Alternative_BE>(x => x.Id == id && x.Deleted != 1), "SelectNoDeleted");
        }

        public List<Alternative_BE> dbo_Select_ByExerciseId(int id_exercise)
        {
            // Deleted options are not filtered here, and an exercise with no options yields an
            // empty list.
            Func<DataService, List<Alternative_BE>> q = dao => new List<Alternative_BE>(dao.Connection.Table<Alternative_BE>().Where(x => x.Id_exercise == id_exercise));
            return GenericConnection(q, description: null);
        }
    }
}
