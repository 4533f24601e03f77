using System.Collections;
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

/// <seealso cref="UnityEngine.MonoBehaviour" />
public class ClassroomWelcomeManager : MonoBehaviour
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<ClassroomWelcomeManager>();

    #region References
    [Header("Object references")]
    [SerializeField]
    Text _refClassroomName;
    [SerializeField]
    Text _refSchoolName;

    [Header("Prefab references")]
    [SerializeField]
    HeaderManager _refHeader;
    #endregion

    #region Mono
    void Awake()
    {
        RefreshUI();
    }
    #endregion

    void RefreshUI()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Refrescando UI.");

        //Header
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, "Salón", true, () =>
        {
            ComSceneSwitch.GoMainMenuScene();
        });


        _refClassroomName.text = SessionValues.ClassroomValues.CurrentClassroomBE.classroom_name;
        _refSchoolName.text = SessionValues.ClassroomValues.CurrentClassroomBE.school_name;
    }

    public void BtViewContent_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        StartCoroutine(GetAlreadyDownloadedContent());
    }

    public void BtDownload_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        StartCoroutine(SearchDLCContent());
    }

    #region Network Methods
    /// <summary>
    /// Searches the dlc content.
    /// </summary>
    public IEnumerator SearchDLCContent()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Estableciendo lista de descarga...");


        List<ClassroomSync.AssignmentInfo> listInfo = null;
        var sync = new ClassroomSync();
        yield return sync.GetAssignmentsIds(SessionValues.ClassroomValues.CurrentClassroomBE.id, x => listInfo = x, null);
        // On failure no scene change happens; the user stays here with an error popup.
        if (sync.IsLastProcessOK)
        {
            //Busca si encuentra coincidencia
            List<ClassroomSync.AssignmentInfo> filteredListInfo = listInfo != null ? SearchForMatch(listInfo) : null;
            //Establecemos la lista de descarga
            ComSessionValues.ComClassroomValues.SetAssignmentsToDownload(filteredListInfo, listInfo);
            //Guardamos en base de datos asignaciones existentes.
            bool asgmAdded = AddRelationsForExistensAssignments(listInfo.ConvertAll(x => x.Id));
            //Siempre y cuando haya asignaciones por descargar ....
            if (asgmAdded)
            {
                // The scene switch waits until the user closes this modal.
                yield return PopupMessage.ShowMessageModal("¡Algunos tomos nuevos de tu salón ya han sido descargados!", BasePopup.DialogResult.Agree);
            }

            // The log reads AssignmentsToDonwload back from session state, so it reflects what
            // SetAssignmentsToDownload just stored.
            if (ProjectValues.AllowDebugging) Debug.Log(CN + ((SessionValues.ClassroomValues.AssignmentsToDonwload == null || SessionValues.ClassroomValues.AssignmentsToDonwload.Count == 0) ? "No hay " : "Existen " + SessionValues.ClassroomValues.AssignmentsToDonwload.Count) + " tomos para descargar.");

            // The download scene opens even when nothing is queued; it shows the empty state
            // itself.
            ComSceneSwitch.GoClassroomDownloadScene();
        }
        else
        {
            PopupMessage.ShowDefaultErrorMessage(sync.LastProcessError, this.gameObject);
        }
    }

    public IEnumerator GetAlreadyDownloadedContent()
    {
        List<ClassroomSync.AssignmentInfo> listInfo = null;
        var sync = new ClassroomSync();
        yield return sync.GetAssignmentsIds(SessionValues.ClassroomValues.CurrentClassroomBE.id, x => listInfo = x, null);
        // A failed sync is ignored here and the menu still opens with whatever is already stored
        // locally.
        if (sync.IsLastProcessOK)
        {
            //Guarda si encuentra relación
            bool asgmAdded = AddRelationsForExistensAssignments(listInfo.ConvertAll(x => x.Id));
            //Siempre y cuando haya asignaciones existentes ....
            if (asgmAdded)
            {
                yield return PopupMessage.ShowMessageModal("¡Algunos tomos nuevos de tu salón ya han sido descargados!", BasePopup.DialogResult.Agree);
            }
        }

        ComTrainingValues.SetMenuMode(TrainingValues.AssignmentMenuMode.Classroom);
        ComTrainingValues.Assignment.PrepareAssignmentsToShow();
        ComSceneSwitch.GoAssignmentsMenu();
    }

    /// <summary>
    /// Searchs for a match.
    /// </summary>
    /// <param name="listInf">The list information.</param>
    /// <returns>Devuelve información de asignaciones que no existen.</returns>
    public static List<ClassroomSync.AssignmentInfo> SearchForMatch(List<ClassroomSync.AssignmentInfo> listInf)
    {
        //Instacia
        DaoAssignment dao = new DaoAssignment();
        //Busca si las asignaciones del return existe en la base de datos
        return listInf.FindAll(x => !dao.dbo_Exist(x.Id));
    }

    /// <summary>
    /// Adds the relations for assignments.
    /// </summary>
    /// <param name="assigmentsIds">The assigments ids.</param>
    /// <returns>Devuelve verdadero mientras se guarden relaciones.</returns>
    public static bool AddRelationsForExistensAssignments(List<int> assigmentsIds)
    {
        //Instacia
        DaoAssignment dao = new DaoAssignment();
        DaoAssignment_x_classroom daoAC = new DaoAssignment_x_classroom();
        var asgmIdsToAdd = assigmentsIds.FindAll(x => dao.dbo_Exist(x)).FindAll(x => !daoAC.dbo_Exist(SessionValues.ClassroomValues.CurrentClassroomBE.id, x));
        //Guarda en la base de datos las asignaciones que ya existen.
        ComSessionValues.ComClassroomValues.AddAssignmentsToCurrentClassroomInDB(asgmIdsToAdd);
        // True only when at least one new link was written; callers use it to decide whether to
        // tell the user.
        return asgmIdsToAdd.Count > 0;
    }

    #endregion
}
