/*
 * Builds the training or advice screen when Start runs. It sets the header and sizes the grid
 * cells to the viewport. It then creates one SubjectMenu per grade range in Training mode, or one
 * default menu in Advices mode, and picks the starting page from the session. A first-time swipe
 * hint fades as the list scrolls; dismissing it records in the session that the first training was
 * done. Picking a subject stores the grade and subject and opens the assignments scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TrainingManager : MonoBehaviour
{
    // ATRIBUTOS
    #region ATRIBUTOS

    [Header("Object References")]
    // Universales
    [SerializeField]
    private RectTransform _refGradeSize;

    // Primer entrenamiento
    [SerializeField]
    private Animator _refContentAnimation;

    [SerializeField]
    private GameObject _refFirstTrnMsg; // first training message

    [SerializeField]
    private GameObject _refFirstTrnArrowLeft; // first training message's left arrow

    [SerializeField]
    private GameObject _refFirstTrnArrowRight; // first training message's right arrow

    /// <summary>
    /// Taken from _refFirstTrnMsg in Awake and used to fade the hint while scrolling.
    /// </summary>
    private CanvasGroup _refFirstTrnCnv; // first training message's canvas

    // Auxiliares
    [SerializeField]
    private HeaderManager _refHeader;

    [SerializeField]
    private Transform _refGradeContainer;

    [SerializeField]
    private AutoScrollList _refAutoScroll;

    [Header("Prefab References")]
    [SerializeField]
    private GameObject _prfSubjectMenu;

    // Propiedades no inspector
    private int _initPageIndex;

#pragma warning disable 0414
    private static readonly string CN = OMUtilities.DebugClassNameLabel<TrainingManager>(); // Nombre de la clase.
#pragma warning restore 0414

    #endregion  // ATRIBUTOS

    // P.PROPIEDADES
    private string Title
    {
        // Any mode other than these returns null, and that null is passed to the header as the
        // title.
        get
        {
            switch (TrainingValues.Mode)
            {
                case TrainingValues.AssignmentMenuMode.Training:
                    return "Entrenamiento";

                case TrainingValues.AssignmentMenuMode.Advices:
                    return "Consejos";

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogWarning("No hay titulo de menu definido para el MenuMode actual.");
                    return null;
            }
        }
    }

    // I.BEHAVIOUR
    private void Awake()
    {
        // Subscribing in Awake, before Start builds the pages, lets the hint follow every scroll
        // change.
        _refAutoScroll.AutoValueChange += RefAutoScroll_AutoValueChange;
        _refFirstTrnCnv = _refFirstTrnMsg.GetComponent<CanvasGroup>();
    }

    private void Start()
    {
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Refrescando UI.");

        SetTitle();
        // The layout is forced first so the parent rect has its real size before that size becomes
        // each grade page's cell size, making one page fill the viewport.
        Canvas.ForceUpdateCanvases(); // Forzar el redibujado para poder calcular tamaños.

        // Settear propiedades de espaciado de los GradeMenu objects.
        _refGradeContainer.GetComponent<GridLayoutGroup>().cellSize = _refGradeContainer.parent.GetComponent<RectTransform>().rect.size;

        if (AppConstants.Profile.GRADES_RANGES != null)
        {
            // This runs before the menus are built because ConfigureInitialMessage indexes
            // subjectMenus with _initPageIndex.
            CalculateInitPageIndex();
            SubjectMenu[] subjectMenus = null;

            // Crear menues.
            switch (TrainingValues.Mode)
            {
                case TrainingValues.AssignmentMenuMode.Training:
                    // ConvertAll keeps the order, so menu i belongs to GRADES_RANGES[i];
                    // _initPageIndex comes from GRADES, so the two arrays are expected to share
                    // one order.
                    subjectMenus = Array.ConvertAll(AppConstants.Profile.GRADES_RANGES, x => { return CreateSubjectMenu(x.Key, x.Name); });
                    break;

                case TrainingValues.AssignmentMenuMode.Advices:
                    // Advices mode leaves subjectMenus null, so the hint gets a null parent;
                    // ConfigureInitialMessage hides it in this mode anyway.
                    CreateSubjectMenu(AppConstants.Profile.DEFAULT_GRADE_RANGE.Key, string.Empty);
                    break;

                default:
                    if (ProjectValues.AllowDebugging) Debug.LogWarning("Condición no implementada.");
                    break;
            }

            // Preparar pagina inicial.
            _refAutoScroll.RecalculateStep(false);
            ConfigureInitialMessage(subjectMenus != null ? subjectMenus[_initPageIndex].transform : null);
            SetInitialPage();
        }
        else if (ProjectValues.AllowDebugging) // Depuracion
        {
            Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
        }
    }

    public SubjectMenu CreateSubjectMenu(string grade, string gradeLongName)
    {
        var tempComp = Instantiate(_prfSubjectMenu, _refGradeContainer, false).GetComponent<SubjectMenu>();
        tempComp.SetValues(grade, gradeLongName);
        tempComp.SubjectClick += SubjectMenu_SubjectClick;

        return tempComp;
    }

    // M.MANEJADORES
    #region MANEJADORES

    // Generales
    private void SubjectMenu_SubjectClick(string grade, AppConstants.EnumSubjects2017 subject)
    {
        ComTrainingValues.SetCurrentGrade(grade);
        // The 2017 subject is mapped back to a 2016 id to find the matching entry; Find gives null
        // when none matches.
        ComTrainingValues.SetCurrentSubject(TrainingValues.Subjects.Find(x => x.id == OMUtilities.ConvertToSubject2016Id(subject)));
        // Grade and subject must be stored before the assignments are prepared, and both steps
        // come before the scene switch.
        ComTrainingValues.Assignment.PrepareAssignmentsToShow();
        ComSceneSwitch.GoAssignmentsMenu();
    }

    #endregion // MANEJADORES

    // M.SOPORTE
    #region SOPORTE METHODS

    // Generales
    private void SetTitle()
    {
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, Title, true, OnReturn, false);
    }

    private void OnReturn()
    {
        ComTrainingValues.SetCurrentGrade();
        ComSceneSwitch.GoMainMenuScene();
    }

    // Primer entrenamiento
    private void CalculateInitPageIndex()
    {
        int index;

        // Si ha realizado el entrenamiento y el grado se establecio, entra al apartado.
        if (SessionValues.CurrentUserInfo.HasFirstTraining && TrainingValues.CurrentGrade != null)
        {
            // A user who already did the first training and has a grade chosen returns to that
            // grade without the content animation; anyone else starts at their profile grade.
            index = Array.IndexOf(AppConstants.Profile.GRADES, TrainingValues.CurrentGrade);
            _refContentAnimation.enabled = false;
        }
        else
        {
            index = Array.IndexOf(AppConstants.Profile.GRADES, SessionValues.CurrentUserInfo.Profile.grade);
        }

        // Console.
        if (index == -1)
        {
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "No se ha encontrado el grado actual en la lista.");
            // An unknown grade falls back to the first page; for example, IndexOf returning -1
            // yields page 0.
            index = 0;
        }

        _initPageIndex = index;
    }

    private void SetInitialPage()
    {
        // Scroll values count in pages, so page n sits at value n.
        _refAutoScroll.AutoScrollValue = _initPageIndex;
    }

    public void ConfigureInitialMessage(Transform initPageTrans)
    {
        switch (TrainingValues.Mode)
        {
            case TrainingValues.AssignmentMenuMode.Training:
                // The page count lets the arrows know whether pages exist on either side.
                InitInitialMessage(initPageTrans, _initPageIndex, AppConstants.Profile.GRADES_RANGES.Length);
                break;

            case TrainingValues.AssignmentMenuMode.Advices:
                _refFirstTrnMsg.SetActive(false);
                break;

            default:
                if (ProjectValues.AllowDebugging) Debug.LogWarning("Condición no implementada.");
                break;
        }
    }

    public void InitialMessage_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        HideInitialMessage();
    }

    private void RefAutoScroll_AutoValueChange(float value)
    {
        if (_refFirstTrnMsg.activeSelf)
        {
            // The distance is measured in pages from the starting page; with start 1 and value
            // 1.3, diff is 0.3 and alpha becomes 0.7.
            float diff = Math.Abs(_initPageIndex - value);

            // Once the list has moved almost a full page away, the hint is dismissed for good
            // rather than faded further.
            if(diff > 0.98999995f)
            {
                HideInitialMessage();
            }
            else
            {
                _refFirstTrnCnv.alpha = 1 - diff;
            }
        }
    }

    private void HideInitialMessage()
    {
        _refFirstTrnMsg.SetActive(false);
        // Dismissing by click or by scroll both set the flag and then sync it.
        ComSessionValues.SetCurrentHasFirstTraining(true);
        ComSessionValues.OnHasFirstTraining_Sync();
    }

    private void InitInitialMessage(Transform parent, int screenIndex, int numScreens)
    {
        // El mensaje sera visible solo si no se ha realizado el entrenamiento anteriormente.
        if (!SessionValues.CurrentUserInfo.HasFirstTraining)
        {
            _refFirstTrnMsg.GetComponentInChildren<Text>().text = "Toca y arrastra para ver contenido de otros grados";
            // Parenting the hint to the starting page makes it scroll together with that page.
            _refFirstTrnMsg.transform.SetParent(parent, false);
            // With index 0 of 3 pages, the left arrow is shown and the right arrow is hidden.
            _refFirstTrnArrowLeft.SetActive(screenIndex < numScreens - 1);
            _refFirstTrnArrowRight.SetActive(screenIndex > 0);
        }

        // Visibility follows the flag in both branches, so a returning user never sees the hint.
        _refFirstTrnMsg.SetActive(!SessionValues.CurrentUserInfo.HasFirstTraining);
    }

    #endregion // SOPORTE METHODS
}
