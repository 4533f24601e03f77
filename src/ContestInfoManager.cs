/*
 * Shows the detail page of one contest and adapts it to the contest's status: a countdown before
 * start, a start button while it runs, a processing message once the adventure is done, and final
 * results after it ends. RedrawUI decides what is visible once at Start, and Update then keeps the
 * countdown moving against the synced clock. When the countdown reports the start, a coroutine
 * polls the server every second until the status leaves NOT_STARTED and then reveals the start
 * button. Pressing that button blocks the header's return while the current contest loads, then
 * switches scenes by outcome.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using DRAVIVIA;

public abstract class ContestInfoManager : MonoBehaviour
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestInfoManager>();

    // Properties
    private bool IsUpcoming { get; set; }

    // Variables
    [Header("Object references")]
    [SerializeField]
    private HeaderManager _refHeader;
    [SerializeField]
    private Button _refBtnStartContest;
    [SerializeField]
    private ContestDetails_UI _refContestDetails;
    [SerializeField]
    private ContestResults_UI _refContestResults;
    [SerializeField]
    private ContestTimer _refContestTimer;

    /// <summary>
    /// Holds the header's return setting from before the button press, so EnterCurrentContest can
    /// restore it.
    /// </summary>
    private bool _mustRestoreReturn;

    // Unity method
    void Start () 
    {
        RedrawUI ();
    }

    // Private methods
    /// <summary>
    /// Redraw UI elements
    /// </summary>
    private void RedrawUI()
    {
        Contest_x_profile_BE contest = SessionValues.ContestValues.CurrentContestInfo.ContestProfile;

        // Subject list
        bool[] subjectList = new bool[4];
        // Subject ids are mapped to slots by subtracting 7, so id 7 fills slot 0 and id 10 fills
        // slot 3. Any id outside 7 to 10 throws an index exception, which is caught and logged
        // when debugging, and that id is skipped.
        for (int i = 0; i < contest.SubjectList.Length; i++)
        {
            try
            {
                subjectList[contest.SubjectList[i] - 7] = true;
            }
            catch (Exception ex)
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogError(CN + "Se usó un Id de Tema que no está contemplado en nuestros " +
                        "registros: " + ex.Message);
                }
            }
        }

        _refContestDetails.Fill_ContestData(contest.ContestType, contest.inscriptions, contest.start_date, subjectList);

        EnumContestStatus status = contest.ContestStatus;
        // A started contest whose adventure is already complete is shown as processing results
        // rather than as running.
        if (contest.ContestStatus == EnumContestStatus.STARTED && SessionValues.ContestValues.CurrentContestInfo.IsAdventureComplete)
        {
            status = EnumContestStatus.PROCESSING;
        }

        IsUpcoming = status == EnumContestStatus.NOT_STARTED || status == EnumContestStatus.STARTED;

        switch (status)
        {
            case EnumContestStatus.NOT_STARTED:
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + "Entrando en Modo de Espera del concurso.");
                }
                
                _refContestTimer.ContestStarted += OnContestTimer_ContestStarted;
                break;
            case EnumContestStatus.STARTED:
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + "Entrando en Modo de Concurso Iniciado.");
                }

                break;
            case EnumContestStatus.PROCESSING:
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + "Entrando en Modo de Espera de Resultados (Procesando).");
                }

                _refContestResults.SetToProcessing();
                break;
            case EnumContestStatus.ENDED:
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + "Entrando en Modo de Concurso Finalizado.");
                }

                _refContestResults.Fill_ContestResults(
                    contest.ranking,
                    contest.correct_assignments,
                    contest.correct_exercises,
                    contest.last_enemy_defeated - 1 <= 0 ? 0 : contest.last_enemy_defeated - 1, 
                    contest.score);
                    
                break;
        }

        if (IsUpcoming)
        {
            _refContestTimer.Contest = contest;
            _refContestTimer.SetTitle("Para que inicie el concurso falta:");
        }

        _refContestTimer.gameObject.SetActive(IsUpcoming);
        _refContestResults.gameObject.SetActive(!IsUpcoming);
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, contest.name, true, 
            () => ProcessReturnRequest(IsUpcoming), false);
        // The start button appears only for STARTED, so the processing override hides it.
        _refBtnStartContest.gameObject.SetActive(status == EnumContestStatus.STARTED);
        SetTitleData();
    }

    protected abstract void SetTitleData();

    private void Update()
    {
        // The countdown is refreshed only until the timer reports that it has started.
        if (IsUpcoming && !_refContestTimer.IsStarted)
        {
            _refContestTimer.RefreshCountdown(SessionTracker.StaticInstance.SyncPlusAppTime);
        }
    }

    private void ProcessReturnRequest(bool isUpcoming)
    {
        if (isUpcoming)
        {
            // Upcoming contests reload with an error popup on failure; finished contests reload
            // without an error handler.
            StartCoroutine(ComSessionValues.ComContestValues.LoadUpcomingContests((error) =>
            {
                PopupMessage.ShowDefaultErrorMessage(error, gameObject);
            }));
        }
        else
        {
            StartCoroutine(ComSessionValues.ComContestValues.LoadFinishedContests());
        }
    }

    private void OnContestTimer_ContestStarted()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Esperando a que inicie el concurso...");
        }

        // Activate contest detection.
        StartCoroutine(SyncContestStart((status) =>
        {
            SessionValues.ContestValues.CurrentContestInfo.ContestProfile.status = (int)status;
            _refBtnStartContest.gameObject.SetActive(status == EnumContestStatus.STARTED);
        }));
    }

    // Coroutines
    /// <summary>
    /// Poll status until contest starts.
    /// </summary>
    /// <param name="onReturn">On return.</param>
    private IEnumerator SyncContestStart(Action<EnumContestStatus> onReturn)
    {
        // Starts at NOT_STARTED so the loop runs until a server reply stores a different status.
        int contestStatus = (int)EnumContestStatus.NOT_STARTED;
        ContestSync sync = new ContestSync();

        Func<IEnumerator> check = () =>
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + "Revisando si se inició el concurso...");
                }

                return sync.GetContestStatus(SessionValues.ContestValues.CurrentContestInfo.ContestProfile.id_contest,
                    (c) => contestStatus = c, null);
            };

        check();

        // Each pass waits one second and then runs a full status request. For example, a reply of
        // STARTED on the third pass ends the loop and reports STARTED.
        while (contestStatus == (int)EnumContestStatus.NOT_STARTED)
        {
            yield return new WaitForSeconds(1.0f);
            yield return check();
        }

        if (onReturn != null)
        {
            onReturn((EnumContestStatus)contestStatus);
        }
    }

    public void BtnStartContest_Click()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Click en Iniciar Concurso");
        }

        // The current return setting is saved so it can be put back after the contest load.
        _mustRestoreReturn = _refHeader.AllowReturn;
        _refHeader.AllowReturn = false;
        StartCoroutine(EnterCurrentContest());
    }

    private IEnumerator EnterCurrentContest()
    {
        yield return PopupContestMessage.TryTaskWhileConnectionError(
            ComSessionValues.ComContestValues.LoadCurrentContest,
            (error) =>
            {
                if (error.IsOk())
                {
                    ComSceneSwitch.GoContestAssignmentScene();
                }
                else
                {
                    ComSceneSwitch.GoContestScene(null);
                }
            },
            "Has perdido conexión.\nPor favor, no cierres el aplicativo",
            "Volver a conectar");

        // Runs after the load task and its callback have finished, putting back the return setting
        // saved on click.
        _refHeader.AllowReturn = _mustRestoreReturn;
    }
}
