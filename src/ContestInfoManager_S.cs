/*
 * Variant of the contest info screen that also writes the contest name into its own text title.
 * RedrawUI calls this last, after the header and panels are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestInfoManager_S : ContestInfoManager
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestInfoManager_S>();

    // Variables
    [Header("S Object references")]
    [SerializeField]
    private Text _refTitle;

    // Protected methods
    protected override void SetTitleData()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "SetTitleData");
        }

        _refTitle.text = SessionValues.ContestValues.CurrentContestInfo.ContestProfile.name;
    }
}
