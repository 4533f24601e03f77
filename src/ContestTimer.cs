/*
 * Entry for an upcoming contest that counts down to its start time. The list manager calls
 * RefreshCountdown every frame with synced time. Before the start it shows the days, hours,
 * minutes and seconds remaining. After the start it shows a started message and raises
 * ContestStarted once, guarded by IsStarted.
 */
using System;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;


/// <seealso cref="ContestElement" />
public class ContestTimer : ContestElement
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<ContestTimer>();

    #region Objects References

    [Header("Objects References")]

    [SerializeField]
    Text _refTimerDays;
    [SerializeField]
    Text _refTimerHours;
    [SerializeField]
    Text _refTimerMinutes;
    [SerializeField]
    Text _refTimerSeconds;

    #endregion

    #region Properties

    /// <summary>
    /// Set by OnContestStarted so the event fires only once per element; Awake resets it.
    /// </summary>
    public bool IsStarted { get; set; }

    #endregion

    #region Events

    public event Action ContestStarted;

    public void OnContestStarted()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "OnContestStarted");

        IsStarted = true;

        if (ContestStarted != null)
        {
            ContestStarted();
        }
    }

    #endregion

    #region Mono

    new void Awake()
    {
        base.Awake();

        IsStarted = false;
    }

    protected new void Start()
    {
        base.Start();

        _refMsg.text = "¡El concurso ya ha iniciado!";
    }

    #endregion

    #region UI Update

    protected override void RefreshUI()
    {
        base.RefreshUI();

        if (Contest == null) return;
    }

    public void ForceRefreshUI()
    {
        RefreshUI();
        // Uses the session's synced time, the same source as the list manager's Update.
        RefreshCountdown(SessionTracker.StaticInstance.SyncPlusAppTime);
    }

    public void RefreshCountdown(DateTime current)
    {
        // Equal times still count as not started, so the countdown shows zeros.
        bool started = current > Contest.start_date;
        _refContent.SetActive(!started);
        _refMsg.enabled = started;

        if (!started)
        {
            // Each field shows one part of the remaining span, e.g. 1 day 2:03:04 left shows 1, 2,
            // 3 and 4; fractions of a second are dropped.
            var dt = (Contest.start_date - current);

            _refTimerDays.text = dt.Days.ToString();
            _refTimerHours.text = dt.Hours.ToString();
            _refTimerMinutes.text = dt.Minutes.ToString();
            _refTimerSeconds.text = dt.Seconds.ToString();

            // The today icon shows when the start and the current time fall on the same calendar
            // day, compared by year and day of year.
            _refImgTodayIcon.enabled = Contest.start_date.Year == current.Year && Contest.start_date.DayOfYear == current.DayOfYear;
        }
        else
        {
            _refImgTodayIcon.enabled = true;
            // Frames after the start skip the event because IsStarted is already true.
            if (!IsStarted)
            {
                OnContestStarted();
            }
        }

    }

    #endregion
}
