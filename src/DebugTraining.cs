using UnityEngine;
using DRAVIVIA;

public class DebugTraining : MonoBehaviour
{
    // ATRIBUTOS
    // Indica si se ha realizado el primer entrenamiento o no.
    public bool _hasFirstTraining;

    // Indica el grado escolar que se desea iniciar.
    public int _gradeId;

    // I.BEHAVIOUR
    protected virtual void Initialize()
    {
        // Debugging is switched on here, so the log calls below and in the training screens also
        // run.
        ComProjectValues.SetAllowDebugging(true, gameObject); // Esto debe ser true.

        // Asigna las asignaturas.
        if (TrainingValues.Subjects == null)
        {
            // Subjects are loaded only when none are assigned, so a list that is already set is
            // kept.
            ComTrainingValues.SetSubjects(OMUtilities.GetCompatibleWithSubject2017(new DaoSubject().dbo_Select_All()));
        }

        // Asigna la sesion.
        if (SessionValues.CurrentUserInfo == null) ComSessionValues.SetCurrentUser(new Profile_BE());
        SessionValues.CurrentUserInfo.HasFirstTraining = _hasFirstTraining;
        // _gradeId indexes GRADES_RANGES, so it must be between 0 and Length - 1 or this line
        // throws.
        SessionValues.CurrentUserInfo.Profile.grade = AppConstants.Profile.GRADES_RANGES[_gradeId].Key;

        // Depuracion.
        if (ProjectValues.AllowDebugging) Debug.Log("DEBUG: INFO DE ENTRENAMIENTO ESTABLECIDA");
    }

    /// <summary>
    /// Unity runs all Awake calls before any Start, so these values are set before TrainingManager
    /// builds its pages in Start.
    /// </summary>
    private void Awake()
    {
        Initialize();
    }
}
