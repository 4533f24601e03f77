/*
 * Reads and deletes a player's defeated-enemy rows, each query run inside GenericConnection.
 * Unlike the DRAVIVIA counterpart, no label string is passed, so GenericConnection's default for
 * that argument applies.
 */
namespace ZALDARO {
	using System.Collections.Generic;
	using System.Linq;
	using SQLite;
    
	#pragma warning disable 162    
	/// <summary>
	/// Defeated enemies per player in namespace ZALDARO. Its columns are Id_profile and Id_enemy,
	/// capitalised unlike the DRAVIVIA class.
	/// </summary>
	public class DaoEnemies_defeated_x_profile : BaseDAO <Enemies_defeated_x_profile_BE> {
		// *****************************************************************
		// Constructors
		// *****************************************************************
		public DaoEnemies_defeated_x_profile() : base (null, true, false) { }
		
		// *****************************************************************
		// CUSTOM QUERIES dbo database
		// *****************************************************************
        public List<Enemies_defeated_x_profile_BE> dbo_Select_ByProfileId(int id_profile) {
            // The List copy runs the deferred query inside the callback and returns every row for
            // the profile.
            return GenericConnection<List<Enemies_defeated_x_profile_BE>>(dao =>
                new List<Enemies_defeated_x_profile_BE>(dao.Connection.Table<Enemies_defeated_x_profile_BE>().Where(x => x.Id_profile == id_profile))
            );
        }

        public virtual Enemies_defeated_x_profile_BE dbo_Select_ByProfileIdAndEnemyId(int id_profile, int id_enemy) {
            // Both ids must match. Find gives null when no such row exists, and the method is
            // virtual so subclasses can override it.
            return GenericConnection<Enemies_defeated_x_profile_BE>(dao => dao.Connection.Find<Enemies_defeated_x_profile_BE>(x => x.Id_profile == id_profile && x.Id_enemy == id_enemy));
        }

        public bool dbo_Delete_ByProfileId(int id_profile) {
            // Delete returns a row count, so true only when at least one row for the profile was
            // removed.
            return GenericConnection<bool>(dao => dao.Connection.Table<Enemies_defeated_x_profile_BE>().Delete(x => x.Id_profile == id_profile) > 0);
        }
    }
	#pragma warning restore 162
}
