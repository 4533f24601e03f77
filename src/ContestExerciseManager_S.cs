/*
 * Fills a text-and-image exercise title: the assignment name as text, plus a subject-specific
 * title box and theme icon chosen from SpriteLib.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestExerciseManager_S : ContestExerciseManager
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestExerciseManager_S>();

    // Object references
    [Header("S Object References")]
    [SerializeField]
    private Text _refTitleText;
    [SerializeField]
    private Image _refTitleBox;
    [SerializeField]
    private Image _refTitleIcon;

    protected override void SetTitleData(AppConstants.EnumSubjects2017 subject)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "SetTitleData");
        }

        _refTitleText.text = TrainingValues.CurrentAssignment.name;
        // Both sprites are looked up from the same subject, so the box and the icon change
        // together when the subject changes.
        _refTitleBox.sprite = SpriteLib.Training.GetSubjectTitleBox(subject);
        _refTitleIcon.sprite = SpriteLib.Training.GetThemeIcon(subject);
    }
}
