/*
 * Declares a subject DAO in each of two namespaces, each bound to its own Subject_BE; only the
 * DRAVIVIA one hides deleted rows when selecting by id.
 */
using System.Linq.Expressions;
using UnityEngine;

namespace ZALDARO
{
    public class DaoSubject : BaseDAO<Subject_BE>
    {
        public DaoSubject() : base(null) { }
    }
}

namespace DRAVIVIA
{
    public class DaoSubject : BaseDAO<Subject_BE>
    {
        public DaoSubject() : base(null) { }
        public override Subject_BE dbo_Select(int id)
        {
            return GenericConnection<Subject_BE>((dao) => dao.Connection.Find<Subject_BE>(x => x.id == id && x.deleted != 1), "SelectNoDeleted");
        }
    }
}
