/*
 * Builds the profile selection screen from the local database and handles its header and buttons.
 * Awake sets up the header with QuitOnClick as the return action and fills the list. It shows the
 * create and teacher buttons only outside Ixmelio APK mode, and Start then hides the teacher
 * button in unplugged mode. Each listed profile becomes a ProfileItem instance under the
 * container.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVIVIA;

public sealed class ProfileListManager : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ProfileListManager>();

    [Header("Objects References")]
    [SerializeField]
    private HeaderManager _refHeader = null;
    [SerializeField]
    private GameObject _refProfilesContainer = null;
    [SerializeField]
    private GameObject _refBtnCreateProfile = null;
    [SerializeField]
    private GameObject _refBtnTeacherModule = null;

    [Header("Sprites References")]
    [SerializeField]
    private Sprite _sprReturnButton;

    [Header("Prefabs References")]
    [SerializeField]
    private GameObject _prefProfileItemGO = null;
    
    private void Awake()
    {
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, "Perfil", true, QuitOnClick);

        if(ProjectValues.IsIxmelioApkMode)
        {
            _refHeader.OverrideReturnBtnImg(_sprReturnButton);
        }

        LoadProfilesFromDB();

        _refBtnCreateProfile.SetActive(!ProjectValues.IsIxmelioApkMode);
        _refBtnTeacherModule.SetActive(!ProjectValues.IsIxmelioApkMode);
    }

    /// <summary>
    /// Runs after Awake, so in unplugged mode it hides the teacher button even when Awake showed
    /// it.
    /// </summary>
    void Start()
    {
        if(ProjectValues.UnpluggedMode)
        {
            _refBtnTeacherModule.SetActive(false);
            if(ProjectValues.AllowDebugging) Debug.Log(CN + "Modo desconectado, botón Cargar escondido.");
        }
    }
    
    private void LoadProfilesFromDB()
    {
        DaoProfile dao = new DaoProfile();
        List<Profile_BE> profileList = dao.dbo_Select_All();
        // Reversed so the list shows entries in the opposite order from the query result.
        profileList.Reverse();

        for(int i = 0; i < profileList.Count; i++)
        {
            // Play Store mode lists every profile; any other mode lists only the one whose id
            // matches the session's entry request id.
            if(ProjectValues.IsPlayStoreApkMode || SessionValues.EntryIxmelioRequestId == profileList[i].id) // esto es para filtrar los usuarios que mostrar del listado, ya que solo el que ingreso con su DNI se muestra
            {
                bool adventureEnd = false;
                // A profile counts as having finished the adventure when its defeat record for
                // enemy id 7 exists with a counter above zero.
                Enemies_defeated_BE enemiesDefeated = new DaoEnemies_defeated().dbo_Select_ByProfileIdAndEnemyId(profileList[i].id, 7);
                if (enemiesDefeated != null)
                    adventureEnd = enemiesDefeated.counter_defeats > 0;
                else
                    adventureEnd = false;
                
                AddProfileToGUI(profileList[i], adventureEnd);
            }
        }
    }

    public static void QuitOnClick()
    {
        // Acts as a toggle: the first press shows the quit confirmation, and a press while it is
        // open cancels it. Only an Agree answer quits.
        if(!PopupConfirmation.IsShow)
        {
            PopupConfirmation.ShowMessage(GameObject.FindObjectOfType<Canvas>().gameObject,"¿Seguro que \ndeseas salir?",
                (object o, PopupMessage.ResultEventArgs e) =>
                {
                    if(e.Answer == PopupMessage.DialogResult.Agree)
                    {
                        if(ProjectValues.AllowDebugging) Debug.LogWarning(CN + ": Saliendo de la aplicación.");
                        ComSessionValues.QuitOnClick();
                    }
                });
        }
        else
        {
            if(ProjectValues.AllowDebugging) Debug.LogWarning(CN + ": Cerrando PopUp.");
            PopupConfirmation.StaticInstance.Cancel(); 
        }
    }

    private void AddProfileToGUI(Profile_BE profile, bool adventureComplete)
    {
        // Instantiated without keeping world position, so the prefab's local layout holds inside
        // the container.
        GameObject profilePanel = GameObject.Instantiate(_prefProfileItemGO, _refProfilesContainer.transform, false);
        ProfileItem pItem = profilePanel.GetComponent<ProfileItem>();
        pItem.SetValues(profile, adventureComplete, ProjectValues.UnpluggedMode);
    }

    public void BtnCreateProfile_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ComSceneSwitch.GoCreateUserScene();
    }

    public void BtnLoadProfile_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ComSceneSwitch.GoTeacher();
    }
}
