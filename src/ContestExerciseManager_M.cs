/*
 * Fills the shared header of the exercise screen with the current subject and the assignment name.
 */
using UnityEngine;

public class ContestExerciseManager_M : ContestExerciseManager
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestExerciseManager_M>();

    // Object references
    [Header("M Object References")]
    [SerializeField]
    private HeaderManager _refHeader;

    protected override void SetTitleData(AppConstants.EnumSubjects2017 subject)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "SetTitleData");
        }

        // The subject is read from TrainingValues.CurrentSubject rather than from the parameter;
        // RefreshUI passes that same value.
        _refHeader.SetValues(TrainingValues.CurrentSubject.Subject2017,
            TrainingValues.CurrentAssignment.name, false, null, true);
    }
}
