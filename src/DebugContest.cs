/*
 * Starts a contest countdown for testing. On Start it turns debugging on, builds the end time from
 * the inspector's date and time fields, logs it and passes it, with the UseServerTime choice, to
 * the referenced ContestController.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DebugContest : MonoBehaviour
{
    [Header("Contest End Time")]
    [Tooltip("Use YYYY numeric format")]
    public int Year;
    [Tooltip("Use MM numeric format")]
    public int Month;
    [Tooltip("Use DD numeric format")]
    public int Day;
    [Tooltip("Use HH numeric 24H format")]
    public int Hour;
    [Tooltip("Use mm numeric format")]
    public int Minutes;
    [Tooltip("Use ss numeric format")]
    public int Seconds;

    [Header("Configuration")]
    public bool UseServerTime;

    [Header("References")]
    [SerializeField]
    private ContestController _contestController;

	private void Start()
	{
        ComProjectValues.SetAllowDebugging(true);
        // An out-of-range field, such as a Month left at its default 0, makes the DateTime
        // constructor throw.
        System.DateTime endTime = new System.DateTime(Year, Month, Day, Hour, Minutes, Seconds);
        Debug.Log(endTime);
        _contestController.SetupContestData(endTime, UseServerTime);
	}
}
