/*
 * Variant of the assignment screen that shows the contest name in a shared header and, when the
 * adventure is already complete, keeps the screen in portrait.
 */
using UnityEngine;

public class ContestAssignmentManager_M : ContestAssignmentManager
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestAssignmentManager_M>();

    // Object references
    [Header("M Object References")]
    [SerializeField]
    private HeaderManager _refHeaderManager;

    protected override void Awake()
    {
        base.Awake();

        // Runs after base.Awake has subscribed the timer. Turning off autorotation to both
        // landscape sides stops the device from rotating away from portrait.
        if (SessionValues.ContestValues.CurrentContestInfo.IsAdventureComplete)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeLeft = false;
        }
    }

    protected override void SetTitleData()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "SetTitleData");
        }

        // Passing NONE as the subject leaves the contest name as the header's only content.
        _refHeaderManager.SetValues(AppConstants.EnumSubjects2017.NONE, 
            SessionValues.ContestValues.CurrentContestInfo.ContestProfile.name);
    }
}
