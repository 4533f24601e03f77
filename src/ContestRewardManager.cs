/*
 * Base for the contest result screen. Awake hooks the contest timer, reads the partial score,
 * bonus and magic points from the session, logs the assignment completion and then builds the UI
 * once. Subclasses supply only SetTitleData, which RefreshUI calls first. A positive score shows
 * the win screen, using the bonus variant when the bonus is also positive. Otherwise the no-points
 * screen shows the absolute score. When the timer ends, the contest is closed and the contest
 * scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public abstract class ContestRewardManager : MonoBehaviour
{
	#region Const

	static readonly string CN =
		OMUtilities.DebugClassNameLabel<ContestRewardManager>();

	#endregion //Const

	#region Modificables Vars

	[Header("Object references")]
	[SerializeField] GameObject _refScreenSomePoints;
	[SerializeField] GameObject _refScreenNoPoints;
	[SerializeField] Text _refPoints;
	[SerializeField] Image _refIcon;
	[SerializeField] GameObject _refBtnGreen;
	[SerializeField] Text _refLoseDescriptionText;
	[SerializeField] ContestController _refContestController;

	[Header("Objects without bonus")]
	[SerializeField] GameObject _refMessageWithoutBonus;
	[SerializeField] Text _refTextScoreWithoutBonus;
	[SerializeField] Text _refWinDescriptionTextWithoutBonus;

	[Header("Objects with bonus")]
	[SerializeField] GameObject _refMessageWithBonus;
	[SerializeField] Text _refTextScoreWithBonus;
	[SerializeField] Text _refTextBonusScore;
	[SerializeField] Text _refWinDescriptionTextWithBonus;

	#endregion //Modificables Vars

	#region Vars

	float _points, _bonus;
	int _magicPoints;

	#endregion //Vars

	protected abstract void SetTitleData();

	private void Awake()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Awake.");
		}

		// Control de tiempo.
		_refContestController.SetupContestData(SessionValues.ContestValues.CurrentContestInfo.ContestProfile.end_date, true);
		_refContestController.TimerEnded += OnTimerEnded;

		// por testing crear copias en valores temporales de cosas que el test debe validar
		if (ProjectValues.PrepareForAutoUnitTest)
		{
			// The log is copied into a new list, so later changes to the session log do not alter
			// what the test checks.
			AUTInterface.SetTempValue("CurrentExercisesLog", new System.Collections.Generic.List<DRAVIVIA.Exercise_x_profile_BE>(TrainingValues.CurrentExercisesLog));
		}

		_magicPoints	= SessionValues.ContestValues.CurrentPartialPoints;
		_points			= SessionValues.ContestValues.CurrentPartialScore;
		_bonus			= SessionValues.ContestValues.CurrentBonusScore;
        ZalnoRex.ZalnoRexs.Contest.LogAssignmentCompletition(TrainingValues.CurrentAssignment.id, SessionValues.ContestValues.CurrentPartialScore, SessionValues.ContestValues.CurrentBonusScore);
		// RefreshUI runs only here, so the screen shows the values read just above and ignores
		// later session changes.
		RefreshUI();

	}

	#region Control Events

	public void BtnContinue_Click()
	{
		PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);
		ComSceneSwitch.GoContestAssignmentScene(null);
		
	}

	private void RefreshUI()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Refrescando UI.");
		}
		SetTitleData();

		// A score of exactly 0 counts as no win, as does a negative one.
		var winCondition = _points > 0;
		var bonusCondition = _bonus > 0;
		_refScreenSomePoints.SetActive(winCondition);
		_refScreenNoPoints.SetActive(!winCondition);

		if (winCondition)
		{
			_refMessageWithBonus.SetActive(bonusCondition);
			_refMessageWithoutBonus.SetActive(!bonusCondition);
		}

		if (winCondition)
		{
			var refMessage = bonusCondition
				? _refWinDescriptionTextWithBonus
				: _refWinDescriptionTextWithoutBonus;

			// Only the description belonging to the active win message is filled.
			refMessage.text = "¡También has conseguido <color=#FDA62AFF>" + _magicPoints
				+ " puntos matemágicos</color>\n"
				+ "para usarlos en la batalla final de aventura!";
		}
		else
		{
			_refLoseDescriptionText.text = "No has conseguido puntos <color=#FDA62AFF>matemágicos</color>";
		}

		if (winCondition)
		{
			PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_11);
			_refIcon.sprite = SpriteLib.Training.GetContestReward();

			Text refScoreText;
			if (bonusCondition)
			{
				refScoreText = _refTextScoreWithBonus;
				_refTextBonusScore.text = "" + _bonus.ToString("N2");
			}
			else
			{
				refScoreText = _refTextScoreWithoutBonus;
			}

			refScoreText.text = "" + _points.ToString("N2");
		}
		else
		{
			PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_10);
			// Abs drops the sign, and N2 formats two decimals by the current culture, so -3.5
			// shows as 3.50 in English formatting.
			_refPoints.text = "" + Mathf.Abs(_points).ToString("N2");
		}
	}

	private void OnTimerEnded()
	{
		// Runs the end-of-contest coroutine on this object and loads the contest scene in its
		// completion callback.
		StartCoroutine(ComSessionValues.ComContestValues.EndCurrentContestByTimeEnded(
			() => ComSceneSwitch.GoContestScene(null)));
	}

	#endregion //Control Events
}
