/*
 * Reads and removes contest-per-profile rows through the base helpers dbo_Select_By, dbo_Find_By
 * and dbo_Delete_By, each given a predicate and a short label. The methods are internal, so only
 * code in the same assembly can call them.
 */
using System.Collections.Generic;
using SQLite;
using DRAVIVIA;

#pragma warning disable 162
public class DaoContest_x_profile : BaseDAO<DRAVIVIA.Contest_x_profile_BE> {
    // *****************************************************************
    // Constructors
    // *****************************************************************
    public DaoContest_x_profile() : base(null, true, false) { }

    // *****************************************************************
    // CUSTOM QUERIES dbo database
    // *****************************************************************
    internal List<Contest_x_profile_BE> dbo_Select_ByProfileId(int profileId) {
        return dbo_Select_By(x => x.id_profile == profileId, "ProfileId");
    }

    internal Contest_x_profile_BE dbo_Find_ByProfileAndContestId(int profileId, int contestId) {
        // Both ids must match, giving one player's entry for one contest rather than all their
        // contests.
        return dbo_Find_By(x => x.id_profile == profileId && x.id_contest == contestId, "ProfileAndContestId");
    }

    internal bool dbo_Delete_ByProfileId(int profileId) {
        return dbo_Delete_By(x => x.id_profile == profileId, "ProfileId");
    }
}
#pragma warning restore 162
