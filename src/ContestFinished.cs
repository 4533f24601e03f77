/*
 * Entry for a past contest. Once the contest has ended, it shows the profile's ranking and score,
 * plus a ranking icon for places one to three; otherwise a message says the results aren't ready.
 */
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

/// <seealso cref="ContestElement" />
public class ContestFinished : ContestElement
{
    #region Objects References

    [Header("Objects References")]
    [SerializeField]
    protected Text _refRanking;
    [SerializeField]
    protected Text _refScore;

    #endregion

    #region Mono

    /// <summary>
    /// Hides the base Start but calls it first, so RefreshUI runs before the message text is set.
    /// </summary>
    protected new void Start()
    {
        base.Start();

        _refMsg.text = "Los resultados de este concurso\naún no están disponibles";
    }

    #endregion

    #region UI Update

    protected override void RefreshUI()
    {
        base.RefreshUI();

        if (Contest == null) return;

        bool isEnded = Contest.ContestStatus == EnumContestStatus.ENDED;
        _refMsg.enabled = !isEnded;
        _refContent.SetActive(isEnded);

        if (isEnded)
        {
            // Ended contests must be Contest_x_profile_BE; any other Contest_BE makes this cast
            // throw.
            var contest = (Contest_x_profile_BE)Contest;

            _refRanking.text = contest.ranking.ToString();
            // Two decimals, e.g. a score of 87.5 shows as 87.50.
            _refScore.text = contest.score.ToString("0.00");

            int ranking = contest.ranking;
            // Only rankings 1 to 3 get an icon; 0 and anything from 4 up leave it hidden.
            bool topThree = 0 < ranking && ranking < 4;
            _refImgTodayIcon.enabled = topThree;
            if (topThree)
                _refImgTodayIcon.sprite = SpriteLib.Contest.GetRankingIcon(ranking);
        }
        else
        {
            _refImgTodayIcon.enabled = false;
        }
    }

    #endregion
}
