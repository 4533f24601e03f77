/*
 * Looks up a Game_BE by exact Name through GenericConnection, with no label and no deleted filter.
 */
namespace ZALDARO
{
    public class DaoGame : BaseDAO<Game_BE>
    {
        public DaoGame() : base(null, true, false) { }
        
        #region EXECUTE

        public Game_BE dbo_Select_ByName(string name)
        {
            System.Func<DataService, Game_BE> selectGame = new System.Func<DataService, Game_BE>((DataService dao) =>
            {
                // If several games share the name, Find returns just one of them.
                return dao.Connection.Find<Game_BE>(x => x.Name == name);
            });

            return GenericConnection<Game_BE>(selectGame, null);
        }
        #endregion
    }
}
