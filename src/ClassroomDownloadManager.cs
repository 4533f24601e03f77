/*
 * Shows, per subject, which classroom assignments are still to be downloaded and which are already
 * on the device, and downloads the pending ones. Awake takes both lists from the session and
 * builds the UI. The download button starts a coroutine that fetches each assignment and its files
 * in turn while filling a progress popup. Only when every fetch and file download succeeds are the
 * assignments written to the local database, through the static insert helpers, and linked to the
 * current classroom. The completion popup then leads back to the classroom welcome scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRAVIVIA;
using UnityEngine.UI;


/// <seealso cref="UnityEngine.MonoBehaviour" />
public class ClassroomDownloadManager : MonoBehaviour
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<ClassroomDownloadManager>();

    #region Properties
    [Header("Properties")]
    [SerializeField]
    Color AssignmentTextColor;
    #endregion

    #region References
    [Header("Object references")]
    [SerializeField]
    Transform _refDownloadList;
    [SerializeField]
    HeaderManager _refHeader;
    [SerializeField]
    GameObject _refText;

    [Header("Prefab references")]
    [SerializeField]
    GameObject _refDownloadItem;
    [SerializeField]
    StandardButton _refDownloadButton;
    #endregion

    /// <summary>
    /// Assignments still to be downloaded; the download loop walks this list.
    /// </summary>
    List<ClassroomSync.AssignmentInfo> _assigmentsInfo;
    /// <summary>
    /// Every assignment of the classroom; entries not also in the pending list are shown as already
    /// downloaded.
    /// </summary>
    List<ClassroomSync.AssignmentInfo> _fullAsgmList;

    #region Mono
    void Awake()
    {
        // Both lists must be set in the session before this scene loads; if either is null,
        // RefreshUI only logs a warning and builds nothing.
        _assigmentsInfo = SessionValues.ClassroomValues.AssignmentsToDonwload;
        _fullAsgmList = SessionValues.ClassroomValues.FullAssignmentDownloadList;

        RefreshUI();
    }

    #endregion

    #region Button Methods
    public void BtnDownload_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        StartCoroutine(DonwloadAssigmentsClassroom());
    }
    #endregion

    void RefreshUI()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Refrescando UI.");

        //Header
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, "Nuevo contenido", true, OnReturn);



        if (_assigmentsInfo != null && _fullAsgmList != null)
        {
            // Subject items are built when at least one list has entries, so a classroom whose
            // assignments are all downloaded still lists them.
            if (_assigmentsInfo.Count > 0 || _fullAsgmList.Count > 0)
            {
                foreach (var item in TrainingValues.Subjects)
                {
                    var assignmentsToDonwload = _assigmentsInfo.FindAll(x => x.SubjectId == item.id).ConvertAll(x => x.Name);
                    // Example: with a full list of A, B and C and a pending list of B, the entries
                    // A and C of this subject get the downloaded label and are drawn in grey.
                    var assignmentsDownloaded = _fullAsgmList.FindAll(x => !_assigmentsInfo.Contains(x)).FindAll(x => x.SubjectId == item.id).ConvertAll(x => x.Name + " <size=60>(Descargado)</size>");

                    var prfItem = Instantiate(_refDownloadItem, _refDownloadList, false).GetComponent<ProfileProgressItem>();
                    prfItem.SetValues(OMUtilities.ConvertToSubject2017(item.id), assignmentsToDonwload, AssignmentTextColor, assignmentsDownloaded, Color.grey, "(No hay tomos del área temática para descargar)");
                }
                _refText.SetActive(false);

                //Sin descargas disponibles
                if (_assigmentsInfo.Count == 0)
                {
                    // Downloaded items stay visible, but there is nothing to fetch, so the
                    // download coroutine cannot start with an empty pending list.
                    _refDownloadButton.Interactable = false;
                }
            }
            else //No ay nada que mostrar
            {
                // Both lists are empty, so the placeholder text takes the place of subject items
                // and downloading is disabled.
                _refText.SetActive(true);
                _refDownloadButton.Interactable = false;
            }



        }
        else
        {
            if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
        }
    }

    #region Network Methods
    IEnumerator DonwloadAssigmentsClassroom()
    {
        // Shared with the popup callback, which sets it when Cancel is chosen; the same object
        // goes to every fetch and download call below.
        var cancel = new RefBool(false);

        PopupProgress.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Descargando...", BasePopup.DialogResult.Cancel, (s, e) =>
        {
            cancel.Value = e.Answer == BasePopup.DialogResult.Cancel;
        });

        PopupProgress.StaticInstance.AnimateProgress = true;
        PopupProgress.StaticInstance.Progress = 0;
        // Each fully downloaded assignment adds this share to the bar, e.g. four pending
        // assignments move it by 0.25 each; float division by a zero count gives infinity rather
        // than an exception, and the button is disabled in that case.
        var sumCoef = 1f / (_assigmentsInfo.Count);
        List<AssignmentClass> listAsmgC = new List<AssignmentClass>();
        var sync = new DownSync();
        var classroomSync = new ClassroomSync();
        foreach (var Assignmentitem in _assigmentsInfo)
        {
            //download list
            AssignmentClass asgmC = new AssignmentClass();
            List<Tuple<ImgResType, string>> downFiles = new List<Tuple<ImgResType, string>>();
            // The callback replaces asgmC and downFiles with the fetched assignment and its file
            // list.
            yield return classroomSync.GetClassroomAssignment(SessionValues.ClassroomValues.CurrentClassroomBE.id, Assignmentitem.Id, (a, d) => { asgmC = a; downFiles = d; }, cancel);
            // The first failed or cancelled step ends the loop, so assignments after it are
            // neither fetched nor saved.
            if (classroomSync.IsLastProcessOK)
            {
                //If no error then we add to the list to register
                listAsmgC.Add(asgmC);
                //Descarga archivos de la lista
                yield return sync.DownloadFiles(downFiles, cancel);
                //And we add the progess for the bar
                if (sync.IsLastProcessOK) PopupProgress.StaticInstance.Progress += sumCoef;
                else break;
            }
            else break;
        }

        //finalize process
        if (sync.IsLastProcessOK && classroomSync.IsLastProcessOK)
        {
            //Guardar assigments
            RegisterAssigmentInDB(listAsmgC);
            //Guardar asignaciones descargadas.
            ComSessionValues.ComClassroomValues.AddAssignmentsToCurrentClassroomInDB(listAsmgC.ConvertAll((x)=> x.Assignment.id));

            //mensaje de finalizacion correcta de descarga
            PopupProgress.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Descarga completada", BasePopup.DialogResult.Agree, (s, e) =>
            {
                // Runs when the completion popup is answered, not as soon as saving ends.
                ComSceneSwitch.GoClassroomWelcomeScene();
            });
        }
        else if (sync.LastProcessError != EnumErrorTypes.PROCESS_CANCELED && classroomSync.LastProcessError != EnumErrorTypes.PROCESS_CANCELED)
        {
            // Reached only when neither step reports a cancel. The progress popup closes first,
            // then the file download error is shown if its numeric value is nonzero, otherwise the
            // assignment fetch error.
            PopupProgress.StaticInstance.Close();
            PopupMessage.ShowDefaultErrorMessage((int)sync.LastProcessError != 0 ? sync.LastProcessError : classroomSync.LastProcessError, this.gameObject);
        }
    }

    /// <summary>
    /// Registers the assigment in database wait until it completes.
    /// </summary>
    /// <param name="listAsmgC">The list asmg c.</param>
    public static void RegisterAssigmentInDB(List<AssignmentClass> listAsmgC)
    {
        //And we insert into the database        
        foreach (var item in listAsmgC)
        {
            // Each assignment is inserted whole, with its exercises and alternatives, before the
            // next one starts.
            InsertAssignmentClass(item);
        }
    }

    /// <summary>
    /// Inserts a AssignmentClass.
    /// </summary>
    /// <param name="AssignmentC">The assignment c.</param>
    public static void InsertAssignmentClass(AssignmentClass AssignmentC)
    {
        //Insert the Assignment
        new DaoAssignment().dbo_Insert(AssignmentC.Assignment);
        // Rows go in parent first: the assignment, then each exercise followed by its
        // alternatives.
        foreach (var exercices in AssignmentC.exercises)
        {
            //Insert the exercise
            new DaoExercise().dbo_Insert(exercices.exerciseBE);
            foreach (var alternatives in exercices.alternatives)
            {
                //Insert the alternative
                new DaoAlternative().dbo_Insert(alternatives);
            }
        }
    }

    /// <summary>
    /// Same traversal and order as InsertAssignmentClass, but it calls the DAOs' UpdateOrInsert
    /// methods instead of Insert.
    /// </summary>
    public static void UpdateOrInsertAssignmentClass(AssignmentClass AssignmentC)
    {
        //Insert or Update the Assignment
        new DaoAssignment().dbo_UpdateOrInsert(AssignmentC.Assignment);
        foreach (var exercices in AssignmentC.exercises)
        {
            //Insert the exercise
            new DaoExercise().dbo_UpdateOrInsert(exercices.exerciseBE);
            foreach (var alternatives in exercices.alternatives)
            {
                //Insert the alternative
                new DaoAlternative().dbo_UpdateOrInsert(alternatives);
            }
        }
    }


    /// <summary>
    /// Back action of the header, set in RefreshUI.
    /// </summary>
    void OnReturn()
    {
        ComSceneSwitch.GoClassroomWelcomeScene();
    }
    #endregion
}
