/*
 * Counts down to a contest end time and, once it runs out, shows an end-of-time popup whose button
 * raises TimerEnded. SetupContestData stores the end as ticks and starts a coroutine that, once
 * per second, recomputes the remaining ticks against either the session's server-synced clock or
 * the local clock and pushes them to the timer UI. At zero or below, EndContestByTimeout stops
 * that loop and waits until both the static WaitForSendData flag and the instance
 * HoldTimerEndedEvent are false before showing the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ContestController : MonoBehaviour
{
	#region Campos privados
	private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestController>();
	[SerializeField]
	private ContestTimer_UI _contestTimerUI;
	private long _contestEnd;
	private bool _allowRunTimer;
	private bool _useServerTime;
	private long _remainingTime;
	/// <summary>
	/// Static, so every controller shares it and it stays set across scene loads until cleared.
	/// </summary>
	private static bool _waitForSendData = false;
	#endregion // Campos privados

	#region Campos públicos
	[NonSerialized]
	public bool HoldTimerEndedEvent;
	#endregion // Campos públicos

	#region Propiedades
	public static bool WaitForSendData
	{
		get
		{
			return _waitForSendData;
		}
		set
		{
			_waitForSendData = value;
		}
	}
	#endregion // Propiedades

	#region Eventos
	public event Action TimerEnded;
	#endregion // Eventos

	#region Eventos públicos
	public void OnTimerEnded()
	{
		if (TimerEnded != null)
		{
			TimerEnded();
		}
	}
	#endregion // Eventos públicos

	#region Mis corutinas
	private IEnumerator PlayContestTimer()
	{
		WaitForSeconds delay = new WaitForSeconds(1f);
		do
		{
			CalculateRemainingTime();
			if (_remainingTime <= 0)
			{
				// Clearing _allowRunTimer here makes the do-while exit after this tick's
				// one-second wait, so the timeout path runs once per started timer.
				EndContestByTimeout();
			}
			else
			{
				_contestTimerUI.UpdateContestTimer(_remainingTime);
			}
			yield return delay;
		} while (_allowRunTimer);
	}
	#endregion // Mis corutinas

	#region Métodos públicos
	public void SetupContestData(DateTime contestEnd, bool useServerTime = true)
	{
		_contestEnd = contestEnd.Ticks;
		_useServerTime = useServerTime;
		_allowRunTimer = true;
		StartCoroutine(PlayContestTimer());
	}

	public void EndContestByTimeout()
	{
		_allowRunTimer = false;
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Se terminó el tiempo del concurso.");
		}
		StartCoroutine(WaitUntilSendIsDone());
	}

	public IEnumerator WaitUntilSendIsDone()
	{
		yield return new WaitUntil(delegate { return !_waitForSendData && !HoldTimerEndedEvent; });
		PopupContestMessage.ShowMessage("¡Se acabó el tiempo!", "Finalizar", OnTimerEnded);
	}

	#endregion // Métodos públicos

	#region Métodos privados
	private void CalculateRemainingTime()
	{
		// Both operands are in ticks, so an end 90 minutes away gives 5400 s × 10,000,000 =
		// 54,000,000,000.
		_remainingTime = _contestEnd - (_useServerTime ? SessionTracker.StaticInstance.SyncPlusAppTimeWithTicks.Ticks : DateTime.Now.Ticks);
	}
	#endregion // Métodos privados
}
