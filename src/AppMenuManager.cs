/*
 * Drives the main menu screen for the user held in SessionValues. Awake gives the current user to
 * the profile icon and the progress popup, shrinks the button panel for offline profiles and
 * appends the version name; Start may then replace the panel size in unplugged mode. Button
 * handlers play a click sound and switch scenes. The return key closes an open progress popup and
 * otherwise logs out. The classroom button refreshes classroom data in a coroutine before it picks
 * between the welcome scene and the attach scene.
 */
using System.Collections;
using UnityEngine;

public sealed class AppMenuManager : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<AppMenuManager>();

    #region Object references
    [Header("Object references:")]
    [SerializeField]
    private ProfileInfoIcon _refProfileInfo;
    [SerializeField]
    private PopupProfileProgress _refProfileProgress;
    [SerializeField]
    private GameObject _refMenuButtons;
    [SerializeField]
    private GameObject _refBtnClassroom;
    [SerializeField]
    private GameObject _refBtnContest;
    [SerializeField]
    private UnityEngine.UI.Text _refVersionText;
    #endregion

    /// <summary>
    /// Share of the panel height kept while the classroom and contest buttons are hidden; a panel
    /// 500 units tall becomes 300, and the width stays the same.
    /// </summary>
    private const float RELATION_OFFLINE_PROFILE = 0.6f;

    private void Awake()
    {
        // Unlike the click handlers, Awake does not check that CurrentUserInfo and its Profile are
        // set before using them.
        GetComponent<ReturnButton>().Return += ReturnButton_Return;

        _refProfileInfo.Profile = SessionValues.CurrentUserInfo.Profile;
        _refProfileProgress.UserInfo = SessionValues.CurrentUserInfo;

        if (!SessionValues.CurrentUserInfo.Profile.IsOnline)
        {
            _refBtnClassroom.SetActive(false);
            _refBtnContest.SetActive(false);
            _refMenuButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(_refMenuButtons.GetComponent<RectTransform>().rect.width, _refMenuButtons.GetComponent<RectTransform>().rect.height * RELATION_OFFLINE_PROFILE);
        }

        _refVersionText.text += ProjectValues.VersionName;
    }

    private void Start()
    {
        if (ProjectValues.UnpluggedMode)
        {
            // This runs in Start, after Awake, so in unplugged mode this fixed size replaces any
            // offline resize done there.
            _refMenuButtons.GetComponent<RectTransform>().sizeDelta = new Vector2(1150, 689.4f);
        }
    }

    private void ReturnButton_Return()
    {
        // The return key first closes an open progress popup and acts as logout only when the
        // popup is not showing.
        if (_refProfileProgress.isActiveAndEnabled)
        {
            _refProfileProgress.BtnClose_Click();
        }
        else
        {
            ButtonLogout_Click();
        }
    }

    public void ButtonTraining_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ComTrainingValues.SetMenuMode(TrainingValues.AssignmentMenuMode.Training);
        ComSceneSwitch.GoTrainingMenu();
    }

    public void ButtonAventure_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ComSceneSwitch.GoMenuGameScene();
    }

    public void ButtonClassroom_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        if (SessionValues.CurrentUserInfo != null
            && SessionValues.CurrentUserInfo.Profile != null)
        {
            // An id_classroom of 0 goes straight to the attach scene without waiting on a refresh.
            if (SessionValues.CurrentUserInfo.Profile.id_classroom == 0)
            {
                if (ProjectValues.AllowDebugging)
                    Debug.Log(CN + "Perfil no asociado a un salón. Enviando a la escena de enlace.");

                ComSceneSwitch.GoClassroomAttachScene();
            }
            else
            {
                // A nonzero id is checked again after CheckCurrentClasaroomState refreshes the
                // classroom values.
                StartCoroutine(CheckCurrentClasaroomState());
            }
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "No existe info de perfil, acción no ejecutada.");
        }
    }

    public void ButtonContest_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        if (SessionValues.CurrentUserInfo != null
            && SessionValues.CurrentUserInfo.Profile != null)
        {
            ComSceneSwitch.GoContestScene();
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "No existe info de perfil, acción no ejecutada.");
        }
    }

    public void ButtonAdvices_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ComTrainingValues.SetMenuMode(TrainingValues.AssignmentMenuMode.Advices);
        ComSceneSwitch.GoTrainingMenu();
    }

    public void ButtonLogout_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        // The flag is cleared before logout starts; the scene switch happens only through the
        // callback handed to LogOut.
        ComSessionValues.SetIsAnimationPlayed(false);

        StartCoroutine(ComSessionValues.LogOut(
            () => ComSceneSwitch.GoProfileMenuScene()));
    }

    public void ProfileInfoIcon_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        _refProfileProgress.Show();
    }

    public void GoToProfile()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ComSceneSwitch.GoProfilePlaystore();
    }

    public void GoToContest()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ComSceneSwitch.GoContestScene();
    }

    /// <summary>
    /// Waits for UpdateCurrentClassroomValues to finish, so id_classroom is read after the refresh:
    /// nonzero opens the welcome scene and 0 opens the attach scene.
    /// </summary>
    private IEnumerator CheckCurrentClasaroomState()
    {
        yield return ComSessionValues.Loaders.UpdateCurrentClassroomValues();

        if (SessionValues.CurrentUserInfo.Profile.id_classroom != 0)
        {
            if (ProjectValues.AllowDebugging)
                Debug.Log(CN + "Perfil ya asociado a un salón. Enviando al menú principal del salón.");

            ComSceneSwitch.GoClassroomWelcomeScene();
        }
        else
        {
            if (ProjectValues.AllowDebugging)
                Debug.Log(CN + "Perfil no asociado a un salón. Enviando a la escena de enlace.");

            ComSceneSwitch.GoClassroomAttachScene();
        }
    }
}
