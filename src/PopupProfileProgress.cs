/*
 * Fills a profile popup with the user's name, gold, nickname, classroom, school, adventure medal
 * and the completed assignments for each subject. Setting UserInfo calls RefreshUI. RefreshUI
 * loads the completed assignments from the local database by id, drops and counts null results,
 * sorts the rest and creates one ProfileProgressItem for each entry in TrainingValues.Subjects. A
 * nonzero null count shows a notice asking the user to download classroom content. Unplugged mode
 * applies fixed layout offsets, and Show and Hide only toggle the popup's GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class PopupProfileProgress : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<PopupProfileProgress>();

    #region Object references

    [Header("Object references")]
    [SerializeField]
    private Text _refName;
    [SerializeField]
    private Text _refGold;
    [SerializeField]
    private Text _refUserCode;
    [SerializeField]
    private Text _refClassroom;
    [SerializeField]
    private Text _refSchool;
    [SerializeField]
    private GameObject _refMedalOn;
    [SerializeField]
    private GameObject _refMedalOff;
    [SerializeField]
    private Transform _refPProgressList;
    [SerializeField]
    private GameObject _refTxtNoDownloadContent;

    [Header("Prefab references")]
    [SerializeField]
    private ProfileProgressItem _prfProgressItem;

    [Header("Unplugged references")]
    [SerializeField]
    private GameObject _refFieldInfo;
    [SerializeField]
    private RectTransform _refMedal;
    [SerializeField]
    private RectTransform _refVerticalList;

    #endregion Object references

    #region Private Variables

    private DRAVIVIA.ProfileClass _userInfo;

    #endregion Private Variables

    #region Exposed properties

    public DRAVIVIA.ProfileClass UserInfo
    {
        get { return _userInfo; }
        set
        {
            _userInfo = value;
            RefreshUI();
        }
    }

    #endregion Exposed properties

    #region Actions

    public void BtnClose_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        Hide();
    }

    #endregion Actions

    #region UI display methods

    private void RefreshUI()
    {
        // Placeholder shown when the nickname is empty, when the classroom fields are empty, or
        // when no classroom is loaded.
        const string defaultValue = " - ";

        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");

        if (UserInfo != null)
        {
            _refName.text = UserInfo.Profile.name;

            _refGold.text = UserInfo.Profile.gold.ToString();

            // A null or empty nickname shows the placeholder instead of a blank field.
            _refUserCode.text = string.IsNullOrEmpty(UserInfo.Profile.nickname) ? defaultValue : UserInfo.Profile.nickname;

            if (SessionValues.ClassroomValues.CurrentClassroomBE != null)
            {
                _refClassroom.text = string.IsNullOrEmpty(SessionValues.ClassroomValues.CurrentClassroomBE.section) ? defaultValue : SessionValues.ClassroomValues.CurrentClassroomBE.classroom_name;
                _refSchool.text = string.IsNullOrEmpty(SessionValues.ClassroomValues.CurrentClassroomBE.school_name) ? defaultValue : SessionValues.ClassroomValues.CurrentClassroomBE.school_name;
            }
            else
            {
                _refClassroom.text = defaultValue;
                _refSchool.text = defaultValue;
            }

            // Exactly one of the two medal objects is active, depending on IsAventureCompleted.
            _refMedalOn.SetActive(UserInfo.IsAventureCompleted);
            _refMedalOff.SetActive(!UserInfo.IsAventureCompleted);

            var allAssignmentsBE = new DRAVIVIA.DaoAssignment().dbo_Select(UserInfo.CompletedIds.ToArray());
            // RemoveAll drops the null results and returns their count, which later decides
            // whether the download notice shows; for example, three ids with one null result leave
            // two assignments and a count of 1.
            int localClassroomRemovedCount = allAssignmentsBE.RemoveAll(x => x == null);

            //Ordenar de acuerdo a origen, dificultad, tema y nombre.
            allAssignmentsBE.Sort((X, Y) =>
            {
                // Ties fall through each key in turn, and FindAll below keeps list order, so each
                // subject's names come out in this sorted order.
                int value = X.allowed_for_all.CompareTo(Y.allowed_for_all);

                if (value == 0)
                    value = X.difficulty.CompareTo(Y.difficulty);

                if (value == 0)
                    value = X.id_topic.CompareTo(Y.id_topic);

                if (value == 0)
                    value = X.name.CompareTo(Y.name);

                return value;
            });

            // An item is created for each subject even when it has no names; the item then shows
            // its own empty-list text.
            foreach (var item in TrainingValues.Subjects)
            {
                List<string> names = allAssignmentsBE.FindAll(x => x.id_subject == item.id).ConvertAll(x => x.name);
                ProfileProgressItem profileProgressItem = Instantiate(_prfProgressItem, _refPProgressList, false);
                // The subject id is cast directly to the enum, so the ids in
                // TrainingValues.Subjects must match EnumSubjects2017 values.
                profileProgressItem.SetValues((AppConstants.EnumSubjects2017)item.id, names);
            }

            if (localClassroomRemovedCount > 0)
                _refTxtNoDownloadContent.GetComponentInChildren<Text>(true).text =
                    "¡<size=30> </size>DESCARGA EL CONTENIDO DE TU SALÓN PARA VER TODOS TUS AVANCES<size=30> </size>!";

            _refTxtNoDownloadContent.SetActive(localClassroomRemovedCount > 0);

            if (ProjectValues.UnpluggedMode)
            {
                // Brings the canvas layout up to date before the fixed positions below are
                // written.
                Canvas.ForceUpdateCanvases();
                _refFieldInfo.SetActive(false);
                _refMedal.anchoredPosition = new Vector2(-100, -73);
                _refName.GetComponent<RectTransform>().offsetMin = new Vector2(166, -316);
                _refName.GetComponent<RectTransform>().offsetMax = new Vector2(-100, -206);
                _refGold.gameObject.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(214, 276);
                _refVerticalList.GetComponent<RectTransform>().offsetMax = new Vector2(-38, -578);
            }
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La información nesesaria no a sido establecida.");
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    #endregion UI display methods
}
