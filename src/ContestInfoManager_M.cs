/*
 * Variant of the contest info screen whose title hook only logs when debugging, leaving the title
 * to the header filled by the base class.
 */
using UnityEngine;

public class ContestInfoManager_M : ContestInfoManager
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestInfoManager_M>();

    // Protected methods
    protected override void SetTitleData()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "SetTitleData");
        }

        // Does nothing.
    }
}
