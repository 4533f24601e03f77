using DRAVIVIA;
using System;
using UnityEngine;

public class ExerciseSceneManager : MonoBehaviour {

    #region Miembros

    /// <summary>
    /// Etiqueta de identificación de la clase
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ExerciseSceneManager>();

    /// <summary>
    /// Modo de interfaz por defecto.
    /// </summary>
    private const int GUI_DEFAULT = 1;

    /// <summary>
    /// Modo de interfaz para alternativas con imagen.
    /// </summary>
    private const int GUI_UNATTACHED_IA = 5;

    #region Referencias

    /// <summary>
    /// Referencia al manejador del Encabezado.
    /// </summary>
    [Header("Object References")]
    [SerializeField]
    private HeaderManager _refHeader;

    /// <summary>
    /// Referencia al componente de la barra de progreso.
    /// </summary>
    [SerializeField]
    private ProgressBarManager _refProgressBar;

    /// <summary>
    /// Referencia a la UI de Exercise.
    /// </summary>
    [SerializeField]
    private ExerciseUI _refExerciseUI;

    #endregion

    #endregion

    #region Métodos

    #region Unity

    /// <summary>
    /// Método de Unity que se llama al momento del despertar de este objecto.
    /// </summary>
    private void Awake()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Awake");

        // At index 0 the bar keeps its scene value, and the subtraction would give a negative
        // fraction.
        if (TrainingValues.ExerciseIndex > 0)
        {
            // Progress shown on arrival is the previous step's value, so RefreshUI can animate
            // from it. Example: index 3 of 10 exercises starts the bar at 0.2 and animates to 0.3.
            _refProgressBar.ProgressValue = (float)(TrainingValues.ExerciseIndex - 1) / (float)TrainingValues.Exercises.Count;
            _refProgressBar.RefreshValue();
        }
    }

    /// <summary>
    /// Método de Unity que se llama al momento de inicio de este objecto.
    /// </summary>
    private void Start()
    {
        RefreshUI();
    }

    #endregion

    #region Otros

    /// <summary>
    /// Refresca el UI.
    /// </summary>
    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");
        
        // Guards against a null list and an index past the end; either case leaves the scene
        // without a loaded exercise and only logs a warning.
        if (TrainingValues.Exercises != null && TrainingValues.ExerciseIndex < TrainingValues.Exercises.Count)
        {
            AppConstants.EnumSubjects2017 subject = TrainingValues.CurrentSubject.Subject2017;
            _refHeader.SetValues(TrainingValues.CurrentSubject.Subject2017, TrainingValues.CurrentAssignment.name, true, ReturnManager_Return);
            _refHeader.SetValues(subject, TrainingValues.CurrentAssignment.name, true, ReturnManager_Return);
            _refProgressBar.Theme = subject;
            // Example: index 4 of 8 exercises gives 0.5.
            float newProgress = (float)TrainingValues.ExerciseIndex / (float)TrainingValues.Exercises.Count;
            _refProgressBar.AsyncAnimatedSetProgress(newProgress);
            
            _refExerciseUI.Clear();
            _refExerciseUI.Exercise = ComTrainingValues.GetCurrentExercise();
            _refExerciseUI.Exercise.GUIMode = DetectGUIMode();
            // The handler is attached after Clear and before Reload, so the exercise's finish
            // reaches this scene.
            _refExerciseUI.Finished += new Action<Exercise_x_profile_BE>(_refExerciseUI_Finished);
            _refExerciseUI.Reload();
        }
        else if (ProjectValues.AllowDebugging)
            Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
    }

    /// <summary>
    /// Detecta el modo de interfaz apropiado para el ejercicio actual. De momentoGUI_DEFAULT |
    /// GUI_UNATTACHED_IA
    /// </summary>
    /// <returns>Modo encontrado</returns>
    private int DetectGUIMode()
    {
        // Any alternative with a non-null graphic switches the whole exercise to the picture
        // layout.
        bool hasPictureAlternative = new DaoAlternative().dbo_Select_ByExerciseId(ComTrainingValues.GetCurrentExercise().Id).Exists(x => x.graphic != null);

        if (hasPictureAlternative)
            return GUI_UNATTACHED_IA;

        return GUI_DEFAULT;
    }

    /// <summary>
    /// Evento llamado al finalizar el ejercicio actual
    /// </summary>
    /// <param name="reg">El Exercice_X_profile_BE del ejercicio actual</param>
    private void _refExerciseUI_Finished(Exercise_x_profile_BE reg)
    {
		//registres registry for current exercise
        ComTrainingValues.AddToExerciseLog(reg);

        if (ProjectValues.AllowDebugging)
            Debug.Log("Exercise scene: Progreso registado.");
		
		//if there are still exercises, restart the same scene and get a new exercise
		if (ComTrainingValues.SetNextExercise())
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log("Exercise scene: Cargando siguiente escenario de ejercicio...");
			
			// The next exercise scene is loaded only after its images finish loading, so it does
			// not start without them.
			ImageImporter.WaitAllImageLoadCoroutine(ComTrainingValues.GetCurrentExercise(), () =>
			{
				ComSceneSwitch.GoExercise();
			});
		}
		//else, go to reward scene
		else
		{
			// Pending image loads are stopped before leaving, since the reward scene does not use
			// them.
			ImageImporter.StaticInstance.StopAndClearAll();
			ComSceneSwitch.GoReward();
		}
    }

    /// <summary>
    /// El evento llamado por ReturnManager.
    /// </summary>
    private void ReturnManager_Return()
    {
        // While a confirmation popup is open, the return action closes it instead of opening a
        // second one.
        if (PopupConfirmation.IsShow == false)
        {
            _refExerciseUI.AskExitConfirmation((returnResult) =>
            {
                if (returnResult)
                {
                    // Progress is only written when something happened: at least one logged
                    // exercise or a current result other than Incomplete. Otherwise the assignment
                    // is left as it was.
                    if (TrainingValues.CurrentExercisesLog.Count > 0 || _refExerciseUI.Result != AppConstants.EnumExerciseStatus.Incomplete)
                    {
                        FinishAllExercises(_refExerciseUI.Result);
                        ComTrainingValues.FinishCurrentAssignment();
                    }
                    ImageImporter.StaticInstance.StopAndClearAll();
                    ComSceneSwitch.GoAssignmentsMenu();
                }
            });
        }
        else
        {
            if (ProjectValues.AllowDebugging)
                Debug.LogWarning(this.GetType().Name + ": Cerrando PopUp.", this);

            PopupConfirmation.StaticInstance.Cancel();
        }
    }

    /// <summary>
    /// Finaliza todos los ejercicios (sin non start) al salir del usuario.
    /// </summary>
    /// <param name="currentResult">Resultado del ejericio actual</param>
    private static void FinishAllExercises(AppConstants.EnumExerciseStatus currentResult)
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log("Exercise scene: Finalizando todo los ejercisios debido a salida de usuario.");

        AppConstants.EnumExerciseStatus exResult = currentResult;
        Exercise_x_profile_BE exerciseLog;
        // All entries share one timestamp taken before the loop.
        DateTime exTime = SessionTracker.StaticInstance.SyncPlusAppTime;

        // Do-while logs the current exercise first, then every remaining one until SetNextExercise
        // returns false.
        do
        {
            exerciseLog = new Exercise_x_profile_BE()
            {
                id_exercise = ComTrainingValues.GetCurrentExercise().Id,
                id_profile = SessionValues.CurrentUserInfo.Profile.id,
                id_assignment = ComTrainingValues.GetCurrentExercise().IdAssignment,
                status = exResult,
                created = exTime
            };

            ComTrainingValues.AddToExerciseLog(exerciseLog);                                                  
            // Only the first entry keeps the result passed in; every later, never-started exercise
            // is logged as Incomplete.
            exResult = AppConstants.EnumExerciseStatus.Incomplete; //should be Incomplete because Non-Started counts as incomplete in student
        }
        while (ComTrainingValues.SetNextExercise());

        ImageImporter.StaticInstance.StopAndClearAll();
    }

    #endregion

    #endregion
}
