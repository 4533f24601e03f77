/*
 * Returns every Exercise_x_profile_BE row whose id_profile matches, with no deleted filter. The
 * list is built inside the delegate that is passed to GenericConnection without a label. A profile
 * id with no rows gives an empty list.
 */
using System.Linq;
using System.Collections.Generic;

namespace DRAVIVIA
{
    /// <summary>
    /// Exercise records per profile in the DRAVIVIA schema, where the profile column is lower-case
    /// id_profile.
    /// </summary>
    public sealed class DaoExercise_x_profile : BaseDAO<Exercise_x_profile_BE>
    {
        public DaoExercise_x_profile() : base(null, true, false) { }

        #region SELECT
        public List<Exercise_x_profile_BE> dbo_Select_ByProfileId(int id_profile)
        {
            System.Func<DataService, List<Exercise_x_profile_BE>> selectByProfile = new System.Func<DataService, List<Exercise_x_profile_BE>>((DataService dao) =>
            {
                return new List<Exercise_x_profile_BE>(dao.Connection.Table<Exercise_x_profile_BE>().
                            Where(x => x.id_profile == id_profile));
            });

            return GenericConnection<List<Exercise_x_profile_BE>>(selectByProfile, null);
        }
        #endregion
    }
}
