namespace DRAVIVIA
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
                // Rows marked deleted == 1 are treated as missing.
                return dao.Connection.Find<Advice_BE>(x => x.id == id && x.deleted != 1);
            },"SelectNoDeleted");
        }
    }
}
