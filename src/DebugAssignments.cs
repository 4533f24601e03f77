/*
 * Holds inspector settings for a subject, an assignment menu, a grade, a menu mode and completed
 * assignment IDs. Awake is empty, so no code here reads or applies them.
 */
using UnityEngine;
using DRAVIVIA;
using GardaTro;

public class DebugAssignments : MonoBehaviour
{
    #region INSPECTOR FIELDS

    [SerializeField]
    private AppConstants.EnumSubjects2017 _subject;

    [SerializeField]
    private AssignmentMenuManager _assignmentMenu = null;

    [SerializeField]
    private string _grade;

    [SerializeField]
    private TrainingValues.AssignmentMenuMode _mode = TrainingValues.AssignmentMenuMode.Training;

    [SerializeField]
    private int[] _completedAssignmentIDs;

    #endregion INSPECTOR FIELDS

    #region UNITY INTERNAL METHODS

    private void Awake()
    {
    }

    #endregion UNITY INTERNAL METHODS
}
