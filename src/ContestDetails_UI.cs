/*
 * Fills a contest detail panel with the contest's type, attendee count, date, start time and the
 * subjects it covers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <seealso cref="UnityEngine.MonoBehaviour" />
public class ContestDetails_UI : MonoBehaviour
{
    [Header("Contest Text Data")]
    [SerializeField]
    Text _refTxtContestType;
    [SerializeField]
    Text _refTxtAttendiesQty;
    [SerializeField]
    Text _refTxtContestDate;
    [SerializeField]
    Text _refTxtContestTime;


    [Header("Contest Subjects")]
    [SerializeField]
    GameObject[] _refSubjects;

    /// <summary>
    /// Fills the contest data.
    /// </summary>
    /// <param name="contestType">Type of the contest.</param>
    /// <param name="attendiesQty">The attendies qty.</param>
    /// <param name="contestDate">The contest date.</param>
    /// <param name="activeSubjects">The active subjects.</param>
    public void Fill_ContestData(string contestType, int attendiesQty, System.DateTime contestDate, bool[] activeSubjects, bool use24hFormat = false)
    {
        _refTxtContestType.text = contestType;
        _refTxtAttendiesQty.text = attendiesQty.ToString();
        _refTxtContestDate.text = contestDate.ToString("dd-MM-yy");
        // In twelve-hour mode the suffix comes from the hour and minute: 9:05 gives "9:05 am",
        // 12:30 gives "12:30 pm" and exactly 12:00 gives "12:00 m". Seconds are ignored.
        _refTxtContestTime.text = use24hFormat ? contestDate.ToString("HH:mm") : contestDate.ToString("h:mm") + " " + ((contestDate.Hour > 12 || (contestDate.Hour == 12 && contestDate.Minute > 0)) ? "pm" : (contestDate.Hour < 12) ? "am" : "m");

        for (int i = 0; i < _refSubjects.Length; i++)
        {
            // activeSubjects is read by panel index, so it needs at least as many entries as
            // _refSubjects.
            _refSubjects[i].SetActive(activeSubjects[i]);
        }
    }
}
