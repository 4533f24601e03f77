/*
 * Runs one exercise of a contest assignment. Awake binds the contest timer and sets the progress
 * bar to the previous exercise's fraction, then Start loads the current exercise and animates the
 * bar forward. When an exercise finishes, its result is logged locally. Then either the next
 * exercise reloads this scene once its images are ready, or, after the last one, the assignment is
 * finished with connection retries and the reward scene opens. A timer expiry logs every remaining
 * exercise as incomplete, finishes the assignment and ends the contest before the contest scene
 * loads.
 */
using UnityEngine;
using System.Collections;
using DRAVIVIA;

public abstract class ContestExerciseManager : MonoBehaviour
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestExerciseManager>();

    // Object references
    [Header("Object References")]
    [SerializeField]
    private ProgressBarManager _refProgressBar;
    [SerializeField]
    private ContestExerciseUI _refExerciseUI;
    [SerializeField]
    private ContestController _refContestController;

    private void Awake()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Awake");
        }

        _refContestController.SetupContestData(
            SessionValues.ContestValues.CurrentContestInfo.ContestProfile.end_date, true);
        _refContestController.TimerEnded += OnTimerEnded;

        if (TrainingValues.ExerciseIndex > 0)
        {
            // The bar starts one step behind so the animation in RefreshUI moves forward. For
            // example, index 2 of 5 exercises starts at 0.2 and animates to 0.4. Index 0 is
            // skipped, which keeps the start value from going negative.
            _refProgressBar.ProgressValue = (float)(TrainingValues.ExerciseIndex - 1) 
                / (float)TrainingValues.Exercises.Count;
            _refProgressBar.RefreshValue();
        }
    }
   
    private void Start()
    {
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Refrescando UI.");
        }

        // The index must be inside the exercise list; otherwise the screen is left unloaded and
        // only a warning is logged.
        if (  TrainingValues.Exercises != null 
            && TrainingValues.ExerciseIndex < TrainingValues.Exercises.Count)
        {
            AppConstants.EnumSubjects2017 subject = TrainingValues.CurrentSubject.Subject2017;

            SetTitleData(subject);

            _refProgressBar.Theme = subject;
            float progress = (float)TrainingValues.ExerciseIndex 
                / (float)TrainingValues.Exercises.Count;
            _refProgressBar.AsyncAnimatedSetProgress(progress);

            _refExerciseUI.Clear();
            _refExerciseUI.Exercise = ComTrainingValues.GetCurrentExercise();
            // The mode is set after the current exercise is assigned and before Reload, so the
            // reload uses it.
            _refExerciseUI.Exercise.GUIMode = DetectGUIMode();
            _refExerciseUI.Finished += OnExerciseUI_Finished;
            _refExerciseUI.Reload();
        }
        else
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
            }
        }
    }

    private int DetectGUIMode()
    {
        // Returns 5 if any alternative of the current exercise has a non-null graphic, and 1
        // otherwise. The value is passed as is to the exercise's GUIMode.
        bool hasGraphics = new DaoAlternative().dbo_Select_ByExerciseId(
            ComTrainingValues.GetCurrentExercise().Id).Exists(x => x.graphic != null);

        if (hasGraphics)
        {
            return 5;
        }
        else
        {
            return 1;
        }
    }

    private void OnExerciseUI_Finished(Exercise_x_profile_BE reg) 
    {
        // The controller's hold flag is raised first, before the result is logged and before any
        // scene change or server call starts.
        _refContestController.HoldTimerEndedEvent = true;

        // Estoy llevando un registro local en el caso que el usuario salga
        // del la aplicación, o no pueda conectar con el servidor, envíar los
        // datos al final y retomar el ejercicio donde se quedó.
        ComTrainingValues.AddToExerciseLog(reg);
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log("Exercise scene: Progreso registado.");
        }

        // SetNextExercise advances the shared index and reports whether another exercise exists.
        if (ComTrainingValues.SetNextExercise())
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log("Exercise scene: Cargando siguiente escenario de ejercicio...");
            }

            // This same scene is reloaded for the new current exercise only after all of that
            // exercise's images have loaded.
            ImageImporter.WaitAllImageLoadCoroutine(
                ComTrainingValues.GetCurrentExercise(),
                () =>
                {
                    ComSceneSwitch.GoContestExercise(null);
                });
        }
        else
        {
            // Estoy esperando la descarga de imagenes en cada ejercicio por si el
            // usuario esta en una escena que no tiene elementos de carga (como Assignments)
            ImageImporter.StaticInstance.StopAndClearAll();

            // Esto se hace por si el usuario no ha cometido el error de salir del juego
            // en este momento.

            StartCoroutine(
                PopupContestMessage.TryTaskWhileConnectionError(
                    ComSessionValues.ComContestValues.FinishCurrentAssignment,
                    (error) =>
                    {
                        ComSceneSwitch.GoContestReward(null);
                    },
                    "Has perdido conexión.\nPor favor, no cierres el aplicativo",
                    "Volver a conectar"));
        }
    }

    private void OnTimerEnded()
    {
        // Every remaining exercise is logged synchronously before the coroutine contacts the
        // server.
        FinishAllExercises(AppConstants.EnumExerciseStatus.Incomplete);

        StartCoroutine(FinishForTimeEnded());
    }

    /// <summary>
    /// Finish all exercises, due to user exit presumably.
    /// </summary>
    /// <param name="currentResult">Current result.</param>
    private static void FinishAllExercises(AppConstants.EnumExerciseStatus currentResult)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log("Exercise scene: Finalizando todo los ejercicios debido a salida de usuario.");
        }

        // The given status applies only to the current exercise, and each later one gets
        // Incomplete. For example, three exercises left with status X are logged X, Incomplete,
        // Incomplete.
        AppConstants.EnumExerciseStatus result = currentResult;
        Exercise_x_profile_BE exerciseData;

        // One timestamp is shared by every entry written in this pass.
        System.DateTime currentDate = SessionTracker.StaticInstance.SyncPlusAppTime;

        // A do-while ensures the current exercise is logged even when it is the last one.
        do
        {
            exerciseData = new Exercise_x_profile_BE
            {
                id_exercise = ComTrainingValues.GetCurrentExercise().Id,
                id_profile = SessionValues.CurrentUserInfo.Profile.id,
                id_assignment = ComTrainingValues.GetCurrentExercise().IdAssignment,
                status = result,
                created = currentDate,
                timeSpent = 0
            };
            ComTrainingValues.AddToExerciseLog(exerciseData);
            result = AppConstants.EnumExerciseStatus.Incomplete;
        }
        while (ComTrainingValues.SetNextExercise());

        // Estoy esperando la descarga de imagenes en cada ejercicio por si el
        // usuario esta en una escena que no tiene elementos de carga (como Assignments)
        ImageImporter.StaticInstance.StopAndClearAll();
    }

    private IEnumerator FinishForTimeEnded()
    {
        // The assignment is finished first, with connection retries and no callback. Only after
        // that is the contest ended by time and the contest scene loaded.
        yield return PopupContestMessage.TryTaskWhileConnectionError(
            ComSessionValues.ComContestValues.FinishCurrentAssignment,
            null,
            "Has perdido conexión.\nPor favor, no cierres el aplicativo",
            "Volver a conectar");

        yield return ComSessionValues.ComContestValues.EndCurrentContestByTimeEnded(() =>
            {
                ComSceneSwitch.GoContestScene(null);
            });
    }

    protected abstract void SetTitleData(AppConstants.EnumSubjects2017 subject);
}
