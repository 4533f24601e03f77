/*
 * Drives the contests menu screen. On Start it fills the shared header with the contests title and
 * a back action to the main menu. Its two button handlers play the standard click sound and start
 * coroutines that load upcoming or finished contests through the session's contest values. Only
 * the upcoming-contests request passes an error callback, which shows the default error popup on
 * this object.
 */
using DRAVIVIA;
using System.Collections;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ContestManager : MonoBehaviour
{
	#region Campos
	private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestManager>();

	[Header("Prefab references")]
	[SerializeField]
	private HeaderManager _refHeader;
	#endregion // Campos

	#region Métodos Unity
	private void Start()
	{
		RefreshUI();
	}
	#endregion // Métodos Unity

	#region Métodos privados
	private void RefreshUI()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Refrescando UI.");
		}
		_refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, "Concursos", true, delegate { ComSceneSwitch.GoMainMenuScene(); });
	}
	#endregion // Métodos privados

	#region Métodos públicos
	public void BtnUpcomingContest_Click()
	{
		PersistentSFX.PlayStandardButtonSfx();
		StartCoroutine(OnUpcomingContestRequest());
	}
	public void BtnFinishedContest_Click()
	{
		PersistentSFX.PlayStandardButtonSfx();
		StartCoroutine(OnFinishedContestRequest());
	}
	public IEnumerator OnUpcomingContestRequest()
	{
		yield return ComSessionValues.ComContestValues.LoadUpcomingContests(delegate (EnumErrorTypes error)
		{
			PopupMessage.ShowDefaultErrorMessage(error, gameObject);
		} );
	}
	public IEnumerator OnFinishedContestRequest()
	{
		yield return ComSessionValues.ComContestValues.LoadFinishedContests();
	}
	#endregion // Métodos públicos
}
