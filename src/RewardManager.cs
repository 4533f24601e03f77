/*
 * Shows the end-of-assignment reward screen from the entries in
 * TrainingValues.CurrentExercisesLog. Awake counts correct entries, derives the gold, draws the
 * UI, then credits the gold and finishes the assignment, so all of this runs once, when the scene
 * wakes. The buttons either return to the assignments menu or load the assignment's advice and
 * open the advice scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DRAVIVIA;

public class RewardManager : MonoBehaviour
{
    #region Miembros

    /// <summary>
    /// Etiqueta de identificación de la clase
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<RewardManager>();
    
    #region Object references

    [Header("Object references")]
    [SerializeField]
    private HeaderManager _refHeader;

    [SerializeField]
    private GameObject _refScreenSomePoints;

    [SerializeField]
    private GameObject _refScreenNoPoints;

    [SerializeField]
    private Text _refGold;

    [SerializeField]
    private Image _refIcon;

    //consejo
    [SerializeField]
    private GameObject _refBtnAdvice;

    [SerializeField]
    private GameObject _refBtnGreen;

    [SerializeField]
    private GameObject _refBtnRed;

    #endregion

    /// <summary>
    /// Cantidad de ejercicios correctos
    /// </summary>
    private int _countCorrects;

    /// <summary>
    /// El oro a obtener
    /// </summary>
    private int _gold;

    #endregion

    #region Métodos

    #region Unity

    /// <summary>
    /// Unity evento Awake.
    /// </summary>
    private void Awake()
    {
        if (ProjectValues.PrepareForAutoUnitTest)
        {
            // Passes a copy of the log, so the test value is a snapshot.
            AUTInterface.SetTempValue("CurrentExercisesLog", new List<Exercise_x_profile_BE>(TrainingValues.CurrentExercisesLog));
        }

        _countCorrects = TrainingValues.CurrentExercisesLog.FindAll(x => x.status == AppConstants.EnumExerciseStatus.Correct).Count;
        // 30 gold per correct entry, or 60 when EvaluateIfCompleted is true; for example 4 correct
        // gives 120, or 240.
        _gold = _countCorrects * ((ComSessionValues.EvaluateIfCompleted(TrainingValues.CurrentAssignment.id)) ? 60 : 30);

        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Correctos " + _countCorrects + " de " + TrainingValues.CurrentExercisesLog.Count);

        // RefreshUI reads _countCorrects and _gold, so it must run after both are set above.
        RefreshUI();

        //agregar el oro obtenido
        ComSessionValues.IncreaseCurrentGold(_gold);

        // actualiza estatus de asignación
        ComTrainingValues.FinishCurrentAssignment();

    }

    #endregion

    #region Unity aux

    public void BtnContinue_Click()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);
        ComSceneSwitch.GoAssignmentsMenu();
    }

    public void BtnCheckAdvice_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        // Stores the advice for the assignment's id_advice before switching, so the advice scene
        // has it when it loads.
        ComTrainingValues.SetAdvice(new DaoAdvice().dbo_Select(TrainingValues.CurrentAssignment.id_advice));        
        ComSceneSwitch.GoAdviceMenu();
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

        // The subject id is cast straight to the enum value.
        AppConstants.EnumSubjects2017 subject = (AppConstants.EnumSubjects2017)TrainingValues.CurrentSubject.id;
        _refHeader.SetValues(subject, TrainingValues.CurrentAssignment.name, false);

        // Exactly one of the two screens is shown.
        bool havePoints = (_countCorrects > 0) ? true : false;

        _refScreenSomePoints.SetActive(havePoints);
        _refScreenNoPoints.SetActive(!havePoints);
        // The advice button appears when any entry isn't correct; it is hidden for a perfect score
        // and for an empty log (0 of 0).
        _refBtnAdvice.SetActive(_countCorrects != TrainingValues.CurrentExercisesLog.Count);

        if (havePoints)
        {
            PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_11);

            // Gold when all entries are correct, Silver when more than half are, else Bronze; half
            // uses integer division, so with 5 entries, 3 correct is Silver and 2 is Bronze.
            EnumRewardLevel rLevel = (_countCorrects == TrainingValues.CurrentExercisesLog.Count) ? EnumRewardLevel.Gold : (_countCorrects > (TrainingValues.CurrentExercisesLog.Count / 2)) ? EnumRewardLevel.Silver : EnumRewardLevel.Bronze;
            _refIcon.sprite = SpriteLib.Training.GetRewardChest(rLevel);

            _refGold.text = _gold.ToString();
        }
        else
            PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_10);
    }

    #endregion

    #endregion
}
