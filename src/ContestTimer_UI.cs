/*
 * Shows a remaining time given in ticks as HH:MM:SS text and turns the background dark red once it
 * drops below fifteen minutes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContestTimer_UI : MonoBehaviour
{
	#region Campos
	[Header("References")]
	[SerializeField]
	private Image _imgBackground;
	[SerializeField]
	private Text _txtCounter;
	private const long TICKS_ALERT = 9000000000L; // 15 min in ticks
	#endregion // Campos

	#region Métodos públicos
	public void UpdateContestTimer(long remainingTime)
	{
		// Reading the ticks as a DateTime exposes hour, minute and second fields, so 9,000,000,000
		// ticks (900 s) shows as 00:15:00.
		DateTime parser = new DateTime(remainingTime);
		_txtCounter.text = (parser.Hour < 10 ? "0" : string.Empty) + parser.Hour + ":" +
			(parser.Minute < 10 ? "0" : string.Empty) + parser.Minute + ":" +
			(parser.Second < 10 ? "0" : string.Empty) + parser.Second;
		if (remainingTime < TICKS_ALERT)
		{
			_imgBackground.color = new Color(0.5764f, 0f, 0f);
		}
	}
	#endregion // Métodos públicos
}
