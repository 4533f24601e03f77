/*
 * Copies data from the OraculoDB_v2.4.db file into OraculoDB_v3.db through BaseDAO readers and
 * writers. AutoMigrateUserData groups old per-profile rows by profile id, converts each group,
 * flattens the groups and inserts profiles, then assignments, then defeated enemies, each only
 * after the previous insert succeeded. AutoMigrateAppData hands seven whole-table conversions to
 * MigrateBatch, which runs them in order and stops at the first failure. Each MigrateTable reads
 * every row of one old type, converts it through IConvertible and inserts the results in one call.
 */
using System.Collections.Generic;
using ZALDARO;
using DRAVIVIA;

namespace DRAVIVIA
{
    public class Migration
    {
        public static readonly string CN = OMUtilities.DebugClassNameLabel<Migration>();

        public static bool AutoMigrateUserData()
        {
            // The PlayerPrefs key "Migrated" gates this migration, so once it is set every later
            // call returns true without opening either file.
            if (!UnityEngine.PlayerPrefs.HasKey("Migrated"))
            {
                string originDB = "OraculoDB_v2.4.db";
                string destinDB = "OraculoDB_v3.db";

                // All five old tables are read in full before any grouping happens.
                List<ZALDARO.Profile_BE> allprofiles = new BaseDAO<ZALDARO.Profile_BE>(originDB, false, false).dbo_Select_All();

                List<ZALDARO.Assignment_x_profile_BE> all_ass = new BaseDAO<ZALDARO.Assignment_x_profile_BE>(originDB, false, false).dbo_Select_All();
                List<ZALDARO.Exercise_x_profile_BE> all_ex = new BaseDAO<ZALDARO.Exercise_x_profile_BE>(originDB, false, false).dbo_Select_All();
                List<ZALDARO.Cards_unblocked_x_profile_BE> all_cards = new BaseDAO<ZALDARO.Cards_unblocked_x_profile_BE>(originDB, false, false).dbo_Select_All();
                List<ZALDARO.Enemies_defeated_x_profile_BE> all_enemies = new BaseDAO<ZALDARO.Enemies_defeated_x_profile_BE>(originDB, false, false).dbo_Select_All();

                List<ZALDARO.ProfileClass> all_old_profiles = new List<ZALDARO.ProfileClass>(allprofiles.Count);

                foreach (var item in allprofiles)
                {
                    // Each group holds the rows whose Id_profile equals this profile's Id, so a
                    // profile without rows gets empty lists and rows pointing to no listed profile
                    // are left out.
                    var oldprofile = new ZALDARO.ProfileClass
                    {
                        Profile = item,
                        Assigments = all_ass.FindAll(x => (x.Id_profile == item.Id)),
                        Exercises = all_ex.FindAll(x => (x.Id_profile == item.Id)),
                        Cards = all_cards.FindAll(x => (x.Id_profile == item.Id)),
                        Enemies = all_enemies.FindAll(x => (x.Id_profile == item.Id))
                    };
                    all_old_profiles.Add(oldprofile);
                }

                // Unqualified names such as ProfileClass and Profile_BE resolve to the DRAVIVIA
                // types, because the enclosing namespace takes precedence over the using ZALDARO
                // import.
                var all_new_profiles = all_old_profiles.ConvertAll(x => x.Convert<ProfileClass>());

                List<Profile_BE> profiles = new List<Profile_BE>();
                List<Assignment_x_profile_BE> assignments = new List<Assignment_x_profile_BE>();
                List<Enemies_defeated_BE> enemies_defeated = new List<Enemies_defeated_BE>();

                // Only the profile, assignment and enemy collections of each converted group are
                // gathered for insertion.
                foreach (var item in all_new_profiles)
                {
                    profiles.Add(item.Profile);
                    assignments.AddRange(item.Assigments);
                    enemies_defeated.AddRange(item.Enemies);
                }

                BaseDAO<Profile_BE> profile_dao = new BaseDAO<Profile_BE>(destinDB, true, false);
                var success = profile_dao.dbo_Insert(profiles);

                // A failed profile insert skips both later inserts, and a failed assignment insert
                // skips the enemy insert.
                if (success)
                {
                    BaseDAO<Assignment_x_profile_BE> ass_dao = new BaseDAO<Assignment_x_profile_BE>(destinDB, true, false);
                    success = ass_dao.dbo_Insert(assignments);
                }

                if (success)
                {
                    BaseDAO<Enemies_defeated_BE> enemy_dao = new BaseDAO<Enemies_defeated_BE>(destinDB, true, false);
                    success = enemy_dao.dbo_Insert(enemies_defeated);
                }
                // The flag is written whatever the outcome, so a failed run returns false once and
                // every later call returns true.
                UnityEngine.PlayerPrefs.SetInt("Migrated", 1);
                return success;
            }
            return true;
        }

        public static bool AutoMigrateAppData()
        {
            if (ProjectValues.AllowDebugging)
            {
                UnityEngine.Debug.Log(string.Concat(CN, "Iniciando ", new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, "..."));
            }

            // Array order is migration order, and each entry is MigrateTable closed over one
            // old/new type pair that matches the (origin, destination, origin ticks, destination
            // ticks) signature.
            System.Func<string, string, bool, bool, bool>[] migFuncs =
            {
                MigrateTable<ZALDARO.Advice_BE, Advice_BE>,
                MigrateTable<ZALDARO.Alternative_BE, Alternative_BE>,
                MigrateTable<ZALDARO.Assignment_BE, Assignment_BE>,
                MigrateTable<ZALDARO.Card_BE, Card_BE>,
                MigrateTable<ZALDARO.Exercise_BE, Exercise_BE>,
                MigrateTable<ZALDARO.Game_BE, Game_BE>,
                MigrateTable<ZALDARO.Subject_BE, Subject_BE>
            };

            // The old file is read with times not stored as ticks and the new one written with
            // ticks, and no progress or completion callback is passed.
            return MigrateBatch("OraculoDB_v2.4.db", "OraculoDB_v3.db",
                origTimeAsTicks: false, destTimeAsTicks: true, migrationFuncs: migFuncs);
        }

        public static bool MigrateBatch(string originDB, string destinDB,
            bool origTimeAsTicks, bool destTimeAsTicks,
            System.Func<string, string, bool, bool, bool>[] migrationFuncs, System.Action<float> onProgress = null, System.Action<bool> onReturn = null)
        {

            if (ProjectValues.AllowDebugging)
            {
                UnityEngine.Debug.Log(string.Concat(CN, "Iniciando ", new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, "..."));
            }

            bool success = true;

            // Example: with seven functions, the third success reports 3/7 ≈ 0.43, and if the
            // fourth returns false the loop breaks, the last three never run and false is
            // returned; an empty array returns true.
            for (int i = 0; i < migrationFuncs.Length; i++)
            {
                success = migrationFuncs[i](originDB, destinDB, origTimeAsTicks, destTimeAsTicks);

                if (success)
                {
                    if (onProgress != null)
                    {
                        onProgress((i + 1f) / migrationFuncs.Length);
                    }
                }
                else
                {
                    break;
                }
            }

            if (onReturn != null)
            {
                onReturn(success);
            }
            return success;
        }

        /// <summary>
        /// The constraints require T_orig to implement IConvertible&lt;T_dest&gt; and both types to
        /// have public parameterless constructors.
        /// </summary>
        static bool MigrateTable<T_orig, T_dest>(string originDB, string destinDB, bool origTimeAsTicks, bool destTimeAsTicks)
        where T_orig : IConvertible<T_dest>, new() where T_dest: new()
        {

            if (ProjectValues.AllowDebugging)
            {
                UnityEngine.Debug.Log(string.Concat(CN, "...migrando de ", typeof(T_orig).Name, " a ", typeof(T_dest).Name));
            }

            var origTable = new BaseDAO<T_orig>(originDB, origTimeAsTicks);
            var currentTable_data = origTable.dbo_Select_All();

            // Each old row is converted on its own; in the ZALDARO types shown, Convert casts
            // through a DRAVIVIA implicit operator that builds a new object.
            var convertedTable_data = currentTable_data.ConvertAll(x => x.Convert<T_dest>());

            var destinTable = new BaseDAO<T_dest>(destinDB, destTimeAsTicks);

            // Returns the insert's result, and exceptions from reading or converting are not
            // caught here, so they pass up through MigrateBatch.
            return destinTable.dbo_Insert(convertedTable_data);
        }
    }
}
