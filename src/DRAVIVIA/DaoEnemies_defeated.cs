/*
 * Looks up and removes a profile's defeated-enemy rows, each inside GenericConnection with a label
 * string as the second argument. Selection returns all rows for a profile, the pair lookup returns
 * one row, and deletion reports whether anything was removed.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace DRAVIVIA {
#pragma warning disable 162
/// <summary>
/// Defeated enemies per player in namespace DRAVIVIA. It uses lowercase id_profile and id_enemy, and
/// labels each call for GenericConnection.
/// </summary>
public class DaoEnemies_defeated : BaseDAO<Enemies_defeated_BE> {
    // *****************************************************************
    // Constructors
    // *****************************************************************
    public DaoEnemies_defeated() : base(null, true, false) { }

    // *****************************************************************
    // CUSTOM QUERIES dbo database
    // *****************************************************************
    public List<Enemies_defeated_BE> dbo_Select_ByProfileId(int id_profile) {
        // The List copy enumerates the query before GenericConnection returns.
        return GenericConnection<List<Enemies_defeated_BE>>(dao =>
            new List<Enemies_defeated_BE>(dao.Connection.Table<Enemies_defeated_BE>().Where(x => x.id_profile == id_profile)), "SelectByProfile"
        );
    }

    public virtual Enemies_defeated_BE dbo_Select_ByProfileIdAndEnemyId(int id_profile, int id_enemy) {
        // Find with a predicate returns the first matching row, or null when the profile has not
        // defeated that enemy. Being virtual, subclasses can replace the lookup.
        return GenericConnection<Enemies_defeated_BE>(dao => dao.Connection.Find<Enemies_defeated_BE>(x => x.id_profile == id_profile && x.id_enemy == id_enemy), "SelectByProfileAndEnemy");
    }

    public bool dbo_Delete_ByProfileId(int id_profile) {
        // Delete returns the number of rows removed, so false also means the profile simply had no
        // rows.
        return GenericConnection<bool>(dao => dao.Connection.Table<Enemies_defeated_BE>().Delete(x => x.id_profile == id_profile) > 0, "DeleteByProfile");
    }
}
#pragma warning restore 162
}
