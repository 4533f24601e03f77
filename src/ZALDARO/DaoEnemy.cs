/*
 * Exposes Enemy_BE through BaseDAO with no queries of its own, built with the same null, true,
 * false base arguments as the others.
 */
namespace ZALDARO {
	using SQLite;
    
	#pragma warning disable 162    
	public class DaoEnemy : BaseDAO <Enemy_BE> {
		// *****************************************************************
		// Constructors
		// *****************************************************************
		public DaoEnemy() : base (null, true, false) { }
		
		// *****************************************************************
		// CUSTOM QUERIES dbo database
		// *****************************************************************
	}
	#pragma warning restore 162
}
