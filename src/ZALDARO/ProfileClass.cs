/*
 * Holds a player profile with its assignment, enemy, card and exercise progress lists and can
 * write it to the local database. InsertProfileClassToBD replaces the stored rows table by table,
 * first deleting by profile id and then inserting, and reports the outcome as a bool instead of
 * throwing. Convert returns this object cast to the DRAVIVIA profile type.
 */
using System.Collections.Generic;
using DRAVIVIA;

namespace ZALDARO {
    /// <summary>
    /// Clase de perfil global, consiste en datos básicos de configuración y progreso.
    /// </summary>
    public class ProfileClass : IConvertible<DRAVIVIA.ProfileClass> {
        public Profile_BE Profile { get; set; }
        public List<Assignment_x_profile_BE> Assigments { get; set; }
        public List<Enemies_defeated_x_profile_BE> Enemies { get; set; }
        public List<Cards_unblocked_x_profile_BE> Cards { get; set; }
        public List<Exercise_x_profile_BE> Exercises { get; set; }

        /// <summary>
        /// A profile counts as initiated as soon as its Profile record is set, whatever the lists
        /// hold.
        /// </summary>
        public bool IsInitiated { get { return Profile != null; } }

        /// <summary>
        /// A null profileClass or Profile throws inside the try, so it is caught and yields false.
        /// </summary>
        public static bool InsertProfileClassToBD(ZALDARO.ProfileClass profileClass) {
            bool success = false;

            try {
                // Save profile
                DaoProfile daoProfile = new DaoProfile();
                daoProfile.dbo_Delete (profileClass.Profile.Id);
                daoProfile.dbo_Insert (profileClass.Profile);

                // Save Assignment x Profile
                DaoAssignment_x_profile daoAssignment_x_profile = new DaoAssignment_x_profile ();
                daoAssignment_x_profile.dbo_Delete_ByProfileId (profileClass.Profile.Id);
                daoAssignment_x_profile.dbo_Insert (profileClass.Assigments);

                // Save enemies x profile
                DaoEnemies_defeated_x_profile daoEnemies_x_profile = new DaoEnemies_defeated_x_profile ();
                daoEnemies_x_profile.dbo_Delete_ByProfileId (profileClass.Profile.Id);
                daoEnemies_x_profile.dbo_Insert (profileClass.Enemies);

                // Save cards x profile
                DaoCards_unblocked_x_profile daoCards_unblocked_x_profile = new DaoCards_unblocked_x_profile ();
                daoCards_unblocked_x_profile.dbo_Delete (profileClass.Profile.Id);
                daoCards_unblocked_x_profile.dbo_SafeInsert (profileClass.Cards);

                success = true;

            } catch (System.Exception) {
                success = false;
            }   

            return success;
        }

        public DRAVIVIA.ProfileClass Convert<K>() where K : DRAVIVIA.ProfileClass {
            return (DRAVIVIA.ProfileClass)this;
        }
    }
}
