/*
 * At Start, turns TrainingValues.Assignments into AssignmentItem objects, sorts them, adds a
 * generic advice entry in Advices mode, parents them under the list and scrolls to the current
 * assignment if it is present. The search bar later shows or hides those same objects by substring
 * match. Clicking an item records it in the shared training values. Depending on
 * TrainingValues.Mode, it then either loads the assignment's exercises and switches to the
 * exercise scene, or loads its advice and opens the advice menu. A flag lets only one such load
 * run at a time.
 */
using DRAVIVIA;
using GardaTro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AssignmentMenuManager : MonoBehaviour
{
    #region CONSTANTS

    public const int ASSIGMENTS_PER_PAGE = 8;

    #endregion CONSTANTS

    #region PRIVATE CLASS FIELDS

    /// <summary>
    /// This class-name label is prefixed to this class's debug messages.
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<AssignmentMenuManager>();

    #endregion PRIVATE CLASS FIELDS

    #region INSPECTOR OBJECT REFERENCE

    [Header("Object References"), SerializeField]
    private ScrollRect _refContentScroll = null;

    [SerializeField]
    private GameObject _refAsignmentList = null;

    [SerializeField]
    private AutoScrollList _refAutoScrollList = null;

    [SerializeField]
    private Text _refAreaModeText = null;

    [SerializeField]
    private Animator SubjectLogoAnimation = null;

    [SerializeField]
    private HeaderManager _refHeaderManager = null;

    [SerializeField]
    private GameObject _refNoContentFound = null;

    [SerializeField]
    private Image _refSubjectLogoImage = null;

    [SerializeField]
    private InputValidation _refSearchBar = null;

    #endregion INSPECTOR OBJECT REFERENCE

    #region INSPECTOR PREFABS

    [Header("Prefab References"), SerializeField]
    private GameObject[] _prefSubjectIcons;

    [SerializeField]
    private GameObject _prefAssignmentItem = null;

    #endregion INSPECTOR PREFABS

    #region PRIVATE FIELDS

    private string _grade;
    private List<AssignmentItem> ListAssignmentObjects = null;
    /// <summary>
    /// The flag is set on the first accepted click. This class clears it only when exercise loading
    /// aborts; the other paths leave the scene.
    /// </summary>
    private bool _isAssignmentLoadInProcess = false;

    #endregion PRIVATE FIELDS

    #region PUBLIC FIELDS

    /// <summary>
    /// Holds the number of items that matched the last search.
    /// </summary>
    public int UTAssignmentMatch = 0;

    #endregion PUBLIC FIELDS

    #region PROPERTIES

    private string MsgNoAssigmentFound
    {
        get
        {
            switch (TrainingValues.Mode)
            {
                case TrainingValues.AssignmentMenuMode.Training:
                    // Only Training mode names the current subject in the empty-list message.
                    return "Aún no tienes tomos de " + TrainingValues.CurrentSubject.name + " para esta sección";

                case TrainingValues.AssignmentMenuMode.Classroom:
                    return "Aún no tienes tomos descargados";

                case TrainingValues.AssignmentMenuMode.Advices:
                    return "No existen consejos para el área tematica";

                default:
                    return string.Empty;
            }
        }
    }

    #endregion PROPERTIES

    #region UNITY METHODS

    /// <summary>
    /// Unity's Awake method
    /// </summary>
    private void Awake()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log("Assigment scene: Awake");
        }
        // The list starts empty and RefreshUI replaces it. It stays empty when there is nothing to
        // show, so a search then reports no results.
        ListAssignmentObjects = new List<AssignmentItem>();
    }

    // Use this for initialization
    private void Start()
    {
        RefreshUI();
    }

    #endregion UNITY METHODS

    #region GUI EVENTS

    public void OnClick_SearchAssignments()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log("Buscando con palabra clave: " + _refSearchBar.Value);
        }

        var existence = 0;
        ListAssignmentObjects.ForEach(x =>
                        {
                            // Each item is matched on its market label, name and subtitle joined
                            // by spaces, with both sides passed through NormalizeTransform and
                            // lowercased. An empty search text matches every item, since every
                            // string contains the empty string.
                            x.gameObject.SetActive((x.TextMarket + " " + x.Assignment.name + " " + x.Subtitle).NormalizeTransform().ToLower().Contains(_refSearchBar.Value.NormalizeTransform().ToLower()));
                            if ((x.TextMarket + " " + x.Assignment.name + " " + x.Subtitle).NormalizeTransform().ToLower().Contains(_refSearchBar.Value.NormalizeTransform().ToLower()))
                            {
                                existence++;
                            }
                        }
                        );
        UTAssignmentMatch = existence;

        // The no-result text overwrites whatever message RefreshUI put in the same label.
        if (existence == 0)
        {
            _refNoContentFound.GetComponent<Text>().text = "No hubo resultado";
            _refNoContentFound.SetActive(true);
        }
        else
        {
            _refNoContentFound.SetActive(false);
        }
    }

    private void SortAssignmentList(List<AssignmentItem> ListAssignmentsObjs)
    {
        ListAssignmentsObjs.Sort
            (
                delegate(AssignmentItem X, AssignmentItem Y)
                {
                    // The order is: new items first, then marketplace items, then ascending
                    // subject id, difficulty, topic id and name. Comparing Y to X on the two flags
                    // puts true before false. For example, with X new and Y old,
                    // false.CompareTo(true) gives -1, so X sorts first.
                    var compare = Y.IsNew.CompareTo(X.IsNew);
                    if (compare == 0)
                    {
                        compare = Y.IsFromMarket.CompareTo(X.IsFromMarket);
                    }

                    if (compare == 0)
                    {
                        compare = X.Assignment.id_subject.CompareTo(Y.Assignment.id_subject);
                    }

                    if (compare == 0)
                    {
                        compare = X.Assignment.difficulty.CompareTo(Y.Assignment.difficulty);
                    }

                    if (compare == 0)
                    {
                        compare = X.Assignment.id_topic.CompareTo(Y.Assignment.id_topic);
                    }

                    if (compare == 0)
                    {
                        // Names are compared with the culture-aware string CompareTo. List.Sort is
                        // not stable, so items equal on every key may come out in any order.
                        compare = X.Assignment.name.CompareTo(Y.Assignment.name);
                    }

                    return compare;
                }
            );
        if (ProjectValues.AllowDebugging)
        {
            ListAssignmentsObjs.ForEach(x => Debug.Log("" + x.Assignment.id_topic + " " + x.Assignment.name));
            ListAssignmentsObjs.ForEach(x => Debug.Log("" + x.Assignment.id_subject + " " + x.Assignment.id_topic + " " + x.Assignment.name));
        }
    }

    private void OnAssignmentItemClick(Assignment_BE assignment)
    {
        if (!_isAssignmentLoadInProcess)
        {
            // The flag is set before any work, so a second click during the load falls into the
            // else branch and is ignored.
            _isAssignmentLoadInProcess = true;

            // En la escena de aulas, uno puede ir de diferentes materias
            // y por eso tambien hay que setear la materia
            if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Classroom)
            {
                // Classroom lists mix subjects, so the current subject is taken from the clicked
                // assignment's id_subject. Find yields null if no subject has that id.
                ComTrainingValues.SetCurrentSubject(TrainingValues.Subjects.Find(x => x.id == assignment.id_subject));
            }

            ComTrainingValues.SetCurrentAssignment(assignment);

            SubjectLogoAnimation.enabled = false;

            switch (TrainingValues.Mode)
            {
                case TrainingValues.AssignmentMenuMode.Training:
                case TrainingValues.AssignmentMenuMode.Classroom:
                    LoadExerciseEscene(assignment);
                    break;
                case TrainingValues.AssignmentMenuMode.Advices:
                    LoadAdvicesScene(assignment);
                    break;

                default:
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogWarning(CN + "No hay acción definida para el MenuMode actual.");
                    }
                    break;
            }
        }
        else
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(CN + "Clic en assignment ignorado: Ya existe una acción de carga de assignment en progreso.");
            }
        }
    }

    private void LoadExerciseEscene(Assignment_BE asg)
    {
        // The coroutine has no yield return, so it runs to completion inside this StartCoroutine
        // call. The scene switch itself waits in the image-loading callback.
        StartCoroutine(AsyncLoadExerciseEscene(asg));
    }

    private IEnumerator AsyncLoadExerciseEscene(Assignment_BE asg)
    {
        // Cargar
        var dao = new DaoExercise();

        var exes = dao.dbo_Select_ByAssignmentId(asg.id);

        // With no exercises, the player gets a popup and the flag is cleared so another assignment
        // can be chosen.
        if (exes.Count == 0)
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log("AssignmentMenuManager: No se encontraron ejercicios asignados a esta tarea. Abortar carga.");
            }

            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Lo sentimos\nno hay ejercicios\nen este tomo", BasePopup.DialogResult.Agree, null);
            _isAssignmentLoadInProcess = false;
            yield break;
        }
        else
        {
            var ejercicios = ExerciseClass.FromExercises(exes);

            // The shared exercise list is reset and filled before images are queued, so both the
            // image queue and GetCurrentExercise see the new exercises.
            ComTrainingValues.InitializeCurrentAssignment();
            ComTrainingValues.SetListExercises(ejercicios);
            ImageImporter.AddAllImagesToImportQueue(TrainingValues.Exercises);

            // The scene changes only after the images of the current exercise have loaded.
            ImageImporter.WaitAllImageLoadCoroutine(ComTrainingValues.GetCurrentExercise(), () =>
            {
                ComSceneSwitch.GoExercise();
            });
        }
    }

    private void LoadAdvicesScene(Assignment_BE asg)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log("AssigmnetItemManager: Cargando escena de consejos...");
        }

        var daoAdvice = new DaoAdvice();
        // The generic entry built in IncludeGenericAssigment carries id_advice 0.
        var advice = daoAdvice.dbo_Select(asg.id_advice);

        ComTrainingValues.SetAdvice(advice);

        ComSceneSwitch.GoAdviceMenu();
    }

    #endregion GUI EVENTS

    #region EVENT HANDLING METHODS

    private void RefHeaderManager_OnReturn()
    {
        if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Classroom)
        {
            // Limpiar currentassignment para que se pueda elegir un nuevo assignment de otra subject
            ComTrainingValues.SetCurrentAssignment(null);
            // En aulas, el retorno nos devuelve a la escena de bienvenida de aulas
            ComSceneSwitch.GoClassroomWelcomeScene();
        }
        else
        {
            // Caso normal, retorno al selector de temáticas de esta misma actividad
            ComSceneSwitch.GoTrainingMenu();
        }
    }

    #endregion EVENT HANDLING METHODS

    #region METHODS

    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Refrescando UI.");
        }

        // Nothing is built when the assignment list was never set; only a debug warning is logged.
        if (TrainingValues.Assignments != null)
        {
            // Actualizar Header
            if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Classroom)
            {
                // Classroom lists can mix subjects, so the header shows no subject and the mode
                // label is hidden.
                _refHeaderManager.SetValues(AppConstants.EnumSubjects2017.NONE, "Tomos descargados", true, RefHeaderManager_OnReturn);
                _refAreaModeText.gameObject.SetActive(false);
            }
            else
            {
                // Other modes show the current subject's icon and name in the header. Training and
                // Advices also label the mode, and any other mode hides the label.
                _refSubjectLogoImage.sprite = SpriteLib.Training.GetThemeIcon(OMUtilities.ConvertToSubject2017(TrainingValues.CurrentSubject.id));
                _refHeaderManager.SetValues(OMUtilities.ConvertToSubject2017(TrainingValues.CurrentSubject.id), OMUtilities.GetSubject2017Name(OMUtilities.ConvertToSubject2017(TrainingValues.CurrentSubject.id)), true, RefHeaderManager_OnReturn);
                if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Training)
                {
                    _refAreaModeText.text = "Tomos";
                }
                else if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices)
                {
                    _refAreaModeText.text = "Consejos";
                }
                else
                {
                    _refAreaModeText.gameObject.SetActive(false);
                }
            }

            // Advices mode builds the list even with no assignments, so the generic advice entry
            // is still shown there.
            if (TrainingValues.Assignments.Count > 0 || TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices)
            {
                // Crear los AssignmentItems
                ListAssignmentObjects = CreateAssignmentItems();

                // Ordenar su lista con el nuevo sistema
                SortAssignmentList(ListAssignmentObjects);

                // This runs after sorting, so the generic entry inserted at index 0 stays first.
                // It inserts into ListAssignmentObjects and therefore needs that list already
                // built.
                IncludeGenericAssigment();

                if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices)
                {
                    foreach (var asstItem in ListAssignmentObjects)
                    {
                        // La y esta corrida por el padding que incluye el ui
                        var rt = asstItem.transform.Find("txtTitle").GetComponent<RectTransform>();
                        // In Advices mode, each title is stretched to fill its parent by zeroing
                        // both offsets, and it is drawn at font size 120.
                        rt.position = Vector3.zero;
                        rt.offsetMax = new Vector2(0, 0);
                        rt.offsetMin = new Vector2(0, 0);

                        asstItem.transform.Find("txtTitle").GetComponent<Text>().fontSize = 120;
                    }
                }

                // A cada uno reposicionarlo a la escena
                foreach (var assignItem in ListAssignmentObjects)
                {
                    // Passing false keeps each item's prefab layout instead of its world position.
                    assignItem.gameObject.transform.SetParent(_refAsignmentList.transform, false);
                }

                // Scrolling starts from the left. If the current assignment is in the list, the
                // auto-scroll jumps to its index in the sorted list, and that index counts the
                // generic entry in Advices mode.
                _refContentScroll.horizontalNormalizedPosition = 0;

                if (TrainingValues.CurrentAssignment != null)
                {
                    var i = ListAssignmentObjects.ConvertAll(x => x.Assignment).FindIndex(x => x.id == TrainingValues.CurrentAssignment.id);

                    if (i != -1)
                    {
                        _refAutoScrollList.RecalculateStep(true);
                        _refAutoScrollList.AutoScrollValue = i;
                    }
                }
            }
            else
            {
                // Mostrar el mensaje vacio
                _refNoContentFound.GetComponent<Text>().text = MsgNoAssigmentFound;
                _refNoContentFound.SetActive(true);
            }
        }
        else
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
            }
        }
    }

    private List<AssignmentItem> CreateAssignmentItems()
    {
        var listAssig = new List<AssignmentItem>();

        // Read IDs come from the profile's database rows plus the session's assignments, with
        // duplicates removed.
        var IDsRead = new DaoAssignment_x_profile().dbo_Select_ByProfileId(SessionValues.CurrentUserInfo.Profile.id).ConvertAll(x => x.id_assignment);
        IDsRead.AddRange(SessionValues.CurrentUserInfo.Assigments.ConvertAll(x => x.id_assignment));
        IDsRead = new List<int>(IDsRead.Distinct());

        foreach (var asig in TrainingValues.Assignments)
        {
            // Instantiate los assignmenItem que se encargaran de mostrar cada una de las assignment
            var newAssigItem = Instantiate(_prefAssignmentItem).GetComponent<AssignmentItem>();

            // Asignar los valores
            newAssigItem.Assignment = asig;
            // Vincular el evento de click
            newAssigItem.ItemClicked += OnAssignmentItemClick;

            // Aplicar marca para indicar que viene de marketplace (si es que aplica)
            newAssigItem.IsFromMarket = asig.IsFromMarket;

            // Verificar si el tomo/consejo esta completado y actualizar los indicadores visuales
            newAssigItem.IsCompleted = SessionValues.CurrentUserInfo.CompletedIds.Contains(asig.id);

            // Only marketplace items can be new. A marketplace assignment with id 12 is new unless
            // 12 is among the read IDs, and a non-marketplace one is never new.
            newAssigItem.IsNew = newAssigItem.IsFromMarket && !IDsRead.Contains(asig.id);

            // Agregar a la lista
            listAssig.Add(newAssigItem);
        }

        return listAssig;
    }

    /// <summary>
    /// Only in Advices mode, this adds a fixed entry for the current subject and grade, marked as
    /// neither new, completed nor from the marketplace.
    /// </summary>
    private void IncludeGenericAssigment()
    {
        if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Advices)
        {
            // Instantiate los assignmenItem que se encargaran de mostrar cada una de las assignment
            var newAssigItem = Instantiate(_prefAssignmentItem).GetComponent<AssignmentItem>();

            // Asignar los valores
            newAssigItem.Assignment = new Assignment_BE()
            {
                //Se usa para identificar que es el consejo generico por lo que se dejo con 0
                id_advice = 0,
                name = "Sabiduría Matemágica",
                id_subject=TrainingValues.CurrentSubject.id,
                grade=TrainingValues.CurrentGrade
            };
            // Vincular el evento de click
            newAssigItem.ItemClicked += OnAssignmentItemClick;

            // Aplicar marca para indicar que viene de marketplace (si es que aplica)
            newAssigItem.IsFromMarket = false;

            // Verificar si el tomo/consejo esta completado y actualizar los indicadores visuales
            newAssigItem.IsCompleted = false;

            newAssigItem.IsNew = false;

            // Agregar a la lista
            ListAssignmentObjects.Insert(0, newAssigItem);
        }
    }
    #endregion METHODS
}
