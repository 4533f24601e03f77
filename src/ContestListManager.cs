/*
 * Builds the contest list screen for either upcoming or finished contests, chosen by the session's
 * list mode. Start sets the header and lets the subclass set its title. It then creates one
 * element per contest from the matching prefab and lets the subclass place them. In upcoming mode
 * Update refreshes every element's countdown each frame. Tapping an element loads that contest,
 * from the server if upcoming or the local database if finished, and opens the contest info scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

/// <seealso cref="UnityEngine.MonoBehaviour" />
public abstract class ContestListManager : MonoBehaviour
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<ContestListManager>();

    #region Objects References

    [Header("Objects References")]

    [SerializeField]
    HeaderManager _refHeader;

    [SerializeField]
    protected Transform _refList;
    [SerializeField]
    Text _refMessage;

    [Header("Prefabs References")]

    [SerializeField]
    GameObject _prfUpcomingElement;
    [SerializeField]
    GameObject _prfFinishedElement;

    #endregion

    #region Variables

    /// <summary>
    /// Filled by CreateContestElements; subclasses read it to place the elements, and Update reads
    /// it for countdowns.
    /// </summary>
    protected List<ContestElement> contestElements = new List<ContestElement>();

    #endregion

    #region Abstract Methods

    protected abstract void SetTitleData();
    protected abstract void LoadContestListElements();

    #endregion

    #region Properties

    protected bool IsUpcoming
    {
        // Read on each use, so every branch follows the session mode at the moment of the call.
        get { return SessionValues.ContestValues.CurrentListMode ==  SessionValues.ContestValues.ContestListMode.Upcoming; }
    }

    #endregion

    #region Mono

    protected virtual void Start()
    {
        RefreshUI();
    }

    void Update()
    {
        if (IsUpcoming)
        {
            // All countdowns share one synced time per frame. Each element is cast to
            // ContestTimer, so the upcoming prefab must carry that component.
            DateTime current = SessionTracker.StaticInstance.SyncPlusAppTime;
            foreach (var item in contestElements)
            {
                ((ContestTimer)item).RefreshCountdown(current);
            }
        }
    }

    #endregion

    #region UI Update

    void RefreshUI()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Refrescando UI.");

        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, IsUpcoming ? "Próximos concursos" : "Mis Resultados", true, () =>
        {
            ComSceneSwitch.GoContestScene();
        });

        SetTitleData();
        LoadContestsList();
    }

    void LoadContestsList()
    {
        // Finished contests are converted to the base type so both modes share the same element
        // code.
        List<Contest_BE> list = IsUpcoming ? SessionValues.ContestValues.UpcomingContests : SessionValues.ContestValues.FinishedContests.ConvertAll(x => (Contest_BE)x);
        if (list != null && list.Count > 0)
        {
            _refMessage.gameObject.SetActive(false);
            CreateContestElements(list);

            LoadContestListElements();
        }
        else
        {
            // A null or empty list shows a message for the current mode instead of elements, and
            // the subclass placement step is skipped.
            _refMessage.text = IsUpcoming ? "NO TIENES CONCURSOS\nDISPONIBLES" : "No has participado aún en\nningún concurso";
            _refMessage.gameObject.SetActive(true);
        }
    }

    void CreateContestElements(List<Contest_BE> contest)
    {
        // Cleared so a repeated call does not keep elements from an earlier build.
        contestElements.Clear();
        ContestElement ce;
        foreach (var item in contest)
        {
            // Elements are created without a parent; the subclass's LoadContestListElements
            // decides where they go.
            ce = (IsUpcoming ?
                Instantiate(_prfUpcomingElement) :
                Instantiate(_prfFinishedElement)).GetComponent<ContestElement>();

            // Set before Start runs, so the element's first RefreshUI already sees the contest.
            ce.Contest = item;
            ce.Clicked += OpenContest;

            contestElements.Add(ce);
        }
    }

    #endregion

    #region Button Events

    void OpenContest(Contest_BE contest)
    {
        StartCoroutine(OnOpenContestRequest(contest.id_contest));
    }

    #endregion

    #region Network Methods

    public IEnumerator OnOpenContestRequest(int contestId)
    {

        if (IsUpcoming)
        {
            var contest = new Contest_x_profile_BE();
            var sync = new ContestSync();

            // The callback replaces contest, which is only stored when the request reports
            // success.
            yield return sync.GetContestDetails(contestId, x => contest = x);
            if (sync.IsLastProcessOK)
            {
                ComSessionValues.ComContestValues.SetCurrentContest(contest);

                ComSceneSwitch.GoContestInfoScene();
            }
            else
            {
                PopupMessage.ShowDefaultErrorMessage(sync.LastProcessError, this.gameObject);
            }
        }
        else
        {
            // Finished contests are read locally by the current profile id, with no network
            // request.
            ComSessionValues.ComContestValues.SetCurrentContestFromDB(SessionValues.CurrentUserInfo.Profile.id, contestId);
            ComSceneSwitch.GoContestInfoScene();
        }

    }

    #endregion
}
