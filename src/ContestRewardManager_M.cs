/*
 * Fills the result screen title by handing the current subject and assignment name to a header
 * component; the base class calls this at the start of its UI refresh.
 */
using UnityEngine;

public class ContestRewardManager_M : ContestRewardManager
{
	#region Const

	static readonly string CN =
		OMUtilities.DebugClassNameLabel<ContestRewardManager_M>();

	#endregion //Const

	#region Modificables Vars

	[Header("M Object references")]
	[SerializeField] HeaderManager _refHeader;

	#endregion //Modificables Vars

	protected override void SetTitleData()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "SetTitleData");
		}
		_refHeader.SetValues(TrainingValues.CurrentSubject.Subject2017,
			TrainingValues.CurrentAssignment.name);
	}
}
