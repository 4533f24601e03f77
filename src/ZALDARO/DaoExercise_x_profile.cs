/*
 * Lists Exercise_x_profile_BE rows for one profile through GenericConnection without a label. The
 * match is on Id_profile, and no deleted flag is checked.
 */
using System.Linq;
using System.Collections.Generic;

namespace ZALDARO
{
    /// <summary>
    /// Same lookup as the DRAVIVIA version but against the ZALDARO schema, whose profile column is
    /// Id_profile.
    /// </summary>
    public sealed class DaoExercise_x_profile : BaseDAO<Exercise_x_profile_BE>
    {
        public DaoExercise_x_profile() : base(null, true, false) { }

        #region SELECT
        public List<Exercise_x_profile_BE> dbo_Select_ByProfileId(int id_profile)
        {
            System.Func<DataService, List<Exercise_x_profile_BE>> selectByAssignment = new System.Func<DataService, List<Exercise_x_profile_BE>>((DataService dao) =>
            {
                // An unknown profile id yields an empty list, not null.
                return new List<Exercise_x_profile_BE>(dao.Connection.Table<Exercise_x_profile_BE>().
                            Where(x => x.Id_profile == id_profile));
            });

            return GenericConnection<List<Exercise_x_profile_BE>>(selectByAssignment, null);
        } 
        #endregion


    }
}
