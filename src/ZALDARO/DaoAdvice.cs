/*
 * Looks up one advice record by id through the base connection wrapper, ignoring records whose
 * Deleted flag is 1.
 */
namespace ZALDARO
{
    public class DaoAdvice : BaseDAO<Advice_BE>
    {
        public DaoAdvice()
            : base(null, true, false)
        { }

        public override Advice_BE dbo_Select(int id)
        {
            return GenericConnection((DataService dao) =>
            {
                return dao.Connection.Find<Advice_BE>(x => x.Id == id && x.Deleted != 1);
            },"SelectNoDeleted");
        }
    }
}
