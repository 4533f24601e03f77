/*
 * Drives the profile-creation form: the user types a name and last name and picks a gender, and
 * pressing create validates all three. When the project runs unplugged, a valid form creates a
 * local profile at once. Otherwise a popup opens where the user picks online or offline mode and
 * continues. Online creation asks a web service for a global id and code, stores the profile
 * locally, then pushes its progress, and deletes the local data if that push fails. A shared
 * cancel flag lets the cancel button stop the web calls in progress.
 */
using System.Collections;
using static AppConstants;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Clase destinada a controlar el manager de la escena CreateUser.
/// </summary>
public class CreateUserManager : MonoBehaviour {

    /// <summary>
    /// Looks the child up by name under the popup's transform on every read, so renaming that child
    /// makes Find return null and the .gameObject access throw.
    /// </summary>
    public GameObject ProfileModeSelection {
        get {
            return _refPopupConnectUser.transform.Find("ProfileModeSelection").gameObject;
        }
    }

    /// <summary>
    /// Prefix for every debug log line, e.g. "CreateUserManager: ".
    /// </summary>
    private readonly string CN = typeof(CreateUserManager).Name + ": ";

    // ================================== OBJECT REFERENCES
    [HeaderAttribute("Ref Scene Objects")]
    [SerializeField] private HeaderManager _refHeader;

    [HeaderAttribute("Ref Return Button")]
    [SerializeField] private ReturnButton _refReturnButton;
	
    [HeaderAttribute("Ref UserForm Objects")]
    [SerializeField] private InputValidation _inputName;
    [SerializeField] private InputValidation _inputLastName;

    [HeaderAttribute("Ref Popups")]
    [SerializeField] private ResetForm _refPopupConnectUser;

    [HeaderAttribute("Ref Popups container")]
    [SerializeField] private GameObject _refPopupConnectedUser;

    // ================================== OBJECT FUNCTIONS
    private string _selectedGender;
    private AppConstants.EnumProfileMode _selectedMode;
    /// <summary>
    /// Passed by reference to the web-service calls in InitPublicProfile, so that setting it to
    /// true in OnClick_CancelCreateUser reaches a creation already running.
    /// </summary>
    private RefBool _cancel;

    // ================================== MONOBEHAVIOUR FUNCTIONS
    void Awake() {
		_cancel = new RefBool(false);
        // Starts at "E", which Validate treats as no gender chosen, so the form stays invalid
        // until OnGenderSelection stores "M" or "F".
        _selectedGender = "E";
    }

    void Start() {
        _refPopupConnectUser.Close();
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, "Crear perfil", true, () => {
            ComSceneSwitch.GoProfileMenuScene();
        }, false);
    }

    /* ================================== ON CLICK ONLY
	 * 
	 * Durante esta etapa solo es posible tocar sobre alguno de los botones visibles que tiene el usuario:
	 * • El botón flotante para regresar a escena ProfilePicker
	 * • El botón para crear perfil al terminar de llenar el formulario.
	 * !!El botón flotante de plus info, solo lanza un popup.!! 
	 * 
	 */
    public void OnClick_CreateProfile() {
        PersistentSFX.PlayStandardButtonSfx();
        // Stays disabled while creation runs; in this class only OnClick_CancelCreateUser turns it
        // back on.
        _refReturnButton.enabled = false;
        if (Validate()) {
            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + "Form is valid, sending to next step.");
            }

            if (ProjectValues.UnpluggedMode) {
                if (ProjectValues.AllowDebugging) {
                    Debug.Log(CN + "Modo desconectado, usuario offline por defecto.");
                }
                this.InitOfflineProfile();
            }
            else {
                // Connected builds ask for the profile mode first, and creation continues in
                // OnClick_ContinueConnectedState.
                _refPopupConnectUser.Open();
            }
        } else {
            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + "Form is invalid, warn user about situation.");
            }
            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Ingresa los datos solicitados", BasePopup.DialogResult.Agree, null);
        }
    }

    public void OnProfileModeSelection(int profileMode) {
        PersistentSFX.PlayStandardButtonSfx();
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "... Modo seleccionado: " + (AppConstants.EnumProfileMode) profileMode);
        }

        // The int is cast without a range check, and any value other than ONLINE later leads to
        // offline creation.
        _selectedMode = (AppConstants.EnumProfileMode) profileMode;
    }

    public void OnClick_ContinueConnectedState() {
        PersistentSFX.PlayStandardButtonSfx();
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "... Botón continuar presionado, iniciando proceso de creación de usuario.");
        }

        // Swaps the mode choice for the loading text; a later Close calls Reset, which restores
        // the choice.
        _refPopupConnectUser.Loading();

        if (_selectedMode == EnumProfileMode.ONLINE) {
            StartCoroutine(this.InitPublicProfile());
        }
        else {
            this.InitOfflineProfile();
        }
    }

    // ================================== NORMAL FUNCTIONS
    public void InitOfflineProfile() {
        Profile_BE newProfile = ComSessionValues.CreateDefaultProfile(true, _inputName.Value, _inputLastName.Value,
            string.Empty, _selectedGender, EnumProfileMode.OFFLINE);
        ProfileClass newProfileClass = ComSessionValues.CreateDefaultProfileClass(newProfile);
        ComSessionValues.DaoTools.Insert_ProfileClass(newProfileClass);
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "Usuario local creado: " + newProfile);
        }
        ComSceneSwitch.GoProfileMenuScene();
    }

    public IEnumerator InitPublicProfile() {
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "Iniciando creación de usuario en linea...");
        }

        // Cleared first so that a cancel left over from an earlier attempt does not stop this one.
        _cancel.Value = false;

        Profile_BE newProfile = ComSessionValues.CreateDefaultProfile(false, _inputName.Value, _inputLastName.Value,
            string.Empty, _selectedGender, EnumProfileMode.ONLINE);

        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "...solicitando id global");
        }
        int iG = 0;
        string userCode = string.Empty;
        // GLOBAL ID
        var wsh = new ProfileSync();
        // The callback copies the returned id and code into locals, and they are used only when
        // IsLastProcessOK reports success.
        yield return wsh.CreatePublicProfile(newProfile, (id, code) => {
            iG = id;
            userCode = code;
        }, _cancel);

        if (wsh.IsLastProcessOK) {
            newProfile.id = iG;
            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + "...id Global: " + newProfile.id);
            }

            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + "...insertando en base de datos...");
            }
            ProfileClass newProfileClass = ComSessionValues.CreateDefaultProfileClass(newProfile);
            // The code returned by the service becomes the profile's nickname.
            newProfileClass.Profile.nickname = userCode;
            ComSessionValues.DaoTools.Insert_ProfileClass(newProfileClass);

            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + "...confirmado espacio del nuevo perfil en el WS...");
            }
            var ws1 = new UpSync();
            yield return ws1.SendProfileProgress(iG, null, EnumProfileSave.ALL, _cancel);

            if (ws1.IsLastProcessOK) {
                if (ProjectValues.AllowDebugging) {
                    Debug.Log(CN + "...espacio confirmado.");
                }

                _inputName.GetComponent<InputField>().text = string.Empty;
                _inputLastName.GetComponent<InputField>().text = string.Empty;
                ComSceneSwitch.GoProfileMenuScene();
            } else {
                // Deletes by iG, the same id given to newProfile before the insert, so the row
                // stored above and its related data are removed.
                var dao = new DaoProfile();
                dao.dbo_Delete_ProfileAndRelatedData(iG);

                _refPopupConnectUser.Close();
                // A canceled push only closes the popup and leaves the user on this scene; any
                // other error shows a message and then goes to the profile menu.
                if (ws1.LastProcessError != EnumErrorTypes.PROCESS_CANCELED) {
                    PopupMessage.ShowDefaultErrorMessage(ws1.LastProcessError, gameObject);
                    // Holds the scene switch until the error popup is closed.
                    yield return new WaitWhile(() => PopupMessage.StaticInstance.isActiveAndEnabled);
                    ComSceneSwitch.GoProfileMenuScene();
                }
            }
        } else {
            // Without a global id nothing was inserted locally; both branches close the popup, and
            // only a non-cancel error shows a message.
            if (wsh.LastProcessError == EnumErrorTypes.PROCESS_CANCELED) {
                _refPopupConnectUser.Close();
            }
            else {
                _refPopupConnectUser.Close();
                PopupMessage.ShowDefaultErrorMessage(wsh.LastProcessError, gameObject);
            }
        }
    }

    // ================================== ON CLICK ONLY
    public void OnClick_CancelCreateUser() {
        PersistentSFX.PlayStandardButtonSfx();
        _refReturnButton.enabled = true;
        _refPopupConnectedUser.SetActive(false);
        // InitPublicProfile sets this flag back to false at its start, so a cancel only affects
        // the run in progress.
        _cancel.Value = true;
    }

    public void BtnPlusInfo_Click() {
        PersistentSFX.PlayStandardButtonSfx();
        PopupMessage.ShowMessage("<size=140>¡Oráculo te cuida!</size>" +
            "<size=50>\n\n</size>" +
            "Tus datos son información sensible y, por tu seguridad, no te los" +
            " solicitamos por completo",
            BasePopup.DialogResult.Close, null, 1080);
    }

    /// <summary>
    /// While the connect popup is active, the back action works as cancel; otherwise it leaves
    /// through ComSceneSwitch.GoProfilePlaystore.
    /// </summary>
    private void ReturnButton_Return() {
        if (_refPopupConnectedUser.activeSelf) {
            OnClick_CancelCreateUser();
        }
        else {
            PersistentSFX.PlayStandardButtonSfx();
            ComSceneSwitch.GoProfilePlaystore();
        }
    }

    /* ==================================SELECTED VALUES FUNCTIONS
	 * 
	 * Estas funciones solo gestionan los cambios de los toggles sin realizar alguna acción
	 * sobre la aplicación, estos solo guardan variables que serán los futuros datos a recibir en
	 * la creación del usuario.
	 * 
	 */
    public void OnGenderSelection(int selectedGender) {
        PersistentSFX.PlayStandardButtonSfx();
        // Maps toggle index 1 to "M" and 2 to "F"; any other value, e.g. 0 or 3, stores "E", which
        // makes Validate fail.
        switch (selectedGender) {
            /* Masculino */
            case 1:
                _selectedGender = "M";
                break;
            /* Femenino */
            case 2:
                _selectedGender = "F";
                break;
            /* Otro */
            default:
                _selectedGender = "E";
                break;
        }
    }

    private bool Validate() {
        bool correctName = _inputName.IsValidInputData();
        bool correctLastName = _inputLastName.IsValidInputData();
        // Gender counts as valid only once it differs from the default "E".
        bool correctGender = !(_selectedGender == "E");

        return correctName && correctLastName && correctGender;
    }
}
