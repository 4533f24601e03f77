/*
 * Fills the result screen title: the assignment name goes into a text, and the title box and icon
 * sprites are looked up by the current subject. The base class calls SetTitleData before building
 * the rest of the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestRewardManager_S : ContestRewardManager
{
	#region Const

	static readonly string CN =
		OMUtilities.DebugClassNameLabel<ContestRewardManager_S>();

	#endregion //Const

	#region Modificables Vars

	[Header("Object references")]
	[SerializeField] Text _refTitleText;
	[SerializeField] Image _refTitleBox;
	[SerializeField] Image _refTitleIcon;

	#endregion //Modificables Vars

	protected override void SetTitleData()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "SetTitleData");
		}
		_refTitleText.text = TrainingValues.CurrentAssignment.name;
		_refTitleBox.sprite = SpriteLib.Training.GetSubjectTitleBox(TrainingValues.CurrentSubject.Subject2017);
		_refTitleIcon.sprite = SpriteLib.Training.GetThemeIcon(TrainingValues.CurrentSubject.Subject2017);
	}
}
