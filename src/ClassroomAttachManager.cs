/*
 * Drives the classroom-join screen: a main view with a join button, and a popup where the student
 * types a classroom code. BtnJoinClassroom_Click opens the popup, BtnDoJoin_Click validates the
 * input and starts DoJoinClasroom, and that coroutine sends the code through ClassroomSync and
 * sets the popup text and button mode from the result. _attached and _isWSProcessing are shared
 * between the coroutine and the click handlers, and _cancel lets a popup close ask a running
 * request to stop. SetPopupJoin moves the logo animation between the main and popup containers
 * whenever the popup is shown or hidden.
 */
using DRAVIVIA;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClassroomAttachManager : MonoBehaviour {

    #region Miembros

    /// <summary>
    /// Etiqueta de identificación de la clase
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ClassroomAttachManager>();

    /// <summary>
    /// Passed by reference to AssociateClassroom; ClosePopup_Click sets it to true while a request
    /// is running, and DoJoinClasroom resets it to false before each request.
    /// </summary>
    private RefBool _cancel = new RefBool(false);

    #region Referencias

    /// <summary>
    /// Referencia al manejador del Encabezado.
    /// </summary>
    [Header("Objects References")]
    [SerializeField]
    private HeaderManager _refHeader;

    /// <summary>
    /// Disabled when the popup opens and re-enabled by ClosePopup_Click.
    /// </summary>
    [SerializeField]
    private ReturnButton _refReturnButton;

    #region Popup references

    /// <summary>
    /// Its activeSelf decides whether a back press closes the popup or leaves the scene.
    /// </summary>
    [SerializeField]
    private GameObject _refPopupJoinClassroom;

    [Header("Popup References")]
    [SerializeField]
    private Text _refMessage;

    /// <summary>
    /// ClassroomInput reference
    /// </summary>
    [SerializeField]
    private InputValidation _refInput;

    /// <summary>
    /// Its mode shows the join step: DoJoin on open, Loading during the request, then TryAgain or
    /// Continue.
    /// </summary>
    [SerializeField]
    private ClassroomBtnDoJoin _refBtnDoJoin;

    /// <summary>
    /// Hidden after a successful join, so Continue is the only way forward.
    /// </summary>
    [SerializeField]
    private GameObject _refClose;

    #endregion

    /// <summary>
    /// Referencia a la animación del logo.
    /// </summary>
    [SerializeField]
    private GameObject _refLogoAnim;

    /// <summary>
    /// Referencia al contenedor padre del logo.
    /// </summary>
    [SerializeField]
    private Transform _refLogoContainerMain;

    /// <summary>
    /// Transform behind logo on pop-up
    /// </summary>
    [SerializeField]
    private Transform _refLogoContainerJoin;

    #endregion

    /// <summary>
    /// Indica si ya esta asociado a un salón de clases.
    /// </summary>
    private bool _attached;

    /// <summary>
    /// Indica si esta procesando la petición a WS.
    /// </summary>
    private bool _isWSProcessing;

    #endregion

    #region Métodos

    #region Unity events

    private void Awake()
    {
        //suscribir al evento de regreso
        GetComponent<ReturnButton>().Return += new Action(ReturnButton_Return);
    }

    /// <summary>
    /// Evento llamado por el botón de regreso.
    /// </summary>
    private void ReturnButton_Return()
    {
        // While the popup is open, back acts like the popup's close button instead of leaving the
        // scene.
        if(_refPopupJoinClassroom.activeSelf == true)
        {
            ClosePopup_Click();
        }
        else
        {
            PersistentSFX.PlayStandardButtonSfx();
            ComSceneSwitch.GoMainMenuScene();
        }
    }

    /// <summary>
    /// Unity evento del Start.
    /// </summary>
    private void Start()
    {
        RefreshUI();
    }

    #endregion

    #region On click events

    /// <summary>
    /// The same button serves every step: once attached it continues to the welcome scene,
    /// otherwise it submits valid input or explains why the input was rejected.
    /// </summary>
    public void BtnDoJoin_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        if (_attached == true)
        {
            ComSceneSwitch.GoClassroomWelcomeScene();
        }
        else if (IsValidForm())
        {
            // Set before the request starts so a close during the request also sets the cancel
            // flag; DoJoinClasroom clears it whatever the outcome.
            _isWSProcessing = true;
            StartCoroutine(DoJoinClasroom());
        }
        else if (string.IsNullOrEmpty(_refInput.Value))
        {
            // Reached only after IsValid failed, so an empty value gets this prompt and any other
            // rejected text gets the format message.
            _refMessage.text = "Ingresa los datos solicitados";
            if (ProjectValues.AllowDebugging)
                Debug.LogWarning(CN + "Formulario incompleto.");
        }
        else
        {
            _refMessage.text = "El formato no es correcto";
            if (ProjectValues.AllowDebugging)
                Debug.LogWarning(CN + "Formulario invalido.");
        }
    }

    /// <summary>
    /// Resets the popup to entry mode: input visible and editable, button back to DoJoin, return
    /// button off.
    /// </summary>
    public void BtnJoinClassroom_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        SetPopupJoin(true);
        _refInput.gameObject.SetActive(true);
        _refMessage.text = "Ingresa tu\ncódigo de salón";
        _refBtnDoJoin.Mode_DoJoin();
        _refReturnButton.enabled = false;
        _refInput.Input.interactable = true;
    }

    /// <summary>
    /// Both branches clean the input and hide the popup; only a running request also gets _cancel
    /// set, so the pending sync call can stop.
    /// </summary>
    public void ClosePopup_Click()
    {
        _refReturnButton.enabled = true;
        PersistentSFX.PlayStandardButtonSfx();
        if (_isWSProcessing)
        {            
            _cancel.Value = true;
            _refBtnDoJoin.CleanInput();
            _refInput.Clean();
            SetPopupJoin(false);
        }
        else
        {
            _refBtnDoJoin.CleanInput();
            _refInput.Clean();
            SetPopupJoin(false);
        }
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

        // The header's own back action goes straight to the main menu.
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, "Salón", true, () => { ComSceneSwitch.GoMainMenuScene(); } );

        // The popup starts hidden, which also puts the logo in the main container; without the
        // join container assigned, none of this is set up and only a warning is logged.
        if (_refLogoContainerJoin != null)
        {
            SetPopupJoin(false);
            _refLogoContainerJoin.gameObject.SetActive(false);
        }
        else if (ProjectValues.AllowDebugging)
            Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
    }

    /// <summary>
    /// Manda el código de ingreso al Web Service
    /// </summary>
    /// <returns>Regresa la colección de classrooms</returns>
    private IEnumerator DoJoinClasroom()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + " Enviando solicitud de unirse a un salón. ");

        // Loading makes the button non-interactable, so it can't start a second request.
        _refBtnDoJoin.Mode_Loading();

        // Cleared before each attempt so only a successful result can set it again.
        _attached = false;
        _cancel.Value = false;
        _refMessage.text = "Cargando...";
        _refInput.Input.interactable = false;

        ClassroomSync sync = new ClassroomSync();
        Classroom_BE classroom = null;

        // Waits for the web-service call; the classroom arrives through the callback into the
        // local variable, and the outcome is read from LastProcessError afterwards.
        yield return sync.AssociateClassroom(SessionValues.CurrentUserInfo.Profile.id, _refInput.Value, new Action<Classroom_BE>((x) => { classroom = x; }), _cancel);

        switch (sync.LastProcessError)
        {
            case EnumErrorTypes.NO_ERROR:

                // The local save result is only logged; the flow continues even if it reports
                // failure.
                bool r = new DaoClassroom().dbo_UpdateOrInsert(classroom);
                if (ProjectValues.AllowDebugging)
                    Debug.LogWarning(CN + "Manejar exepcion success result: " + r);

                ComSessionValues.ComClassroomValues.SetCurrentClassroom(classroom);
                ComSessionValues.AttachClassroomToCurrent(classroom);

                // With _attached true, the next BtnDoJoin_Click goes to the welcome scene; the
                // input is hidden and the button now reads Continue.
                _attached = true;
                _refClose.SetActive(false);
                _refMessage.fontSize = 200;
                _refMessage.text = "¡Bienvenido al salón!\n\n\n";
                _refLogoContainerJoin.gameObject.SetActive(true);
                _refInput.gameObject.SetActive(false);
                _refBtnDoJoin.Mode_Continue();
                break;

            // A code that isn't found and a blocked classroom both re-enable the input and offer a
            // retry, each with its own message.
            case EnumErrorTypes.ERROR_UNPROCESSABLE:
                _refInput.Input.interactable = true;
                _refMessage.text = "¡Oh no, no encontramos un salón con ese código, vuelve a intentarlo";
                _refBtnDoJoin.Mode_TryAgain();
                break;

            case EnumErrorTypes.ERROR_WS_CLASSROOM_BLOCKED:
                _refInput.Input.interactable = true;
                _refMessage.text = "¡Oh no, Este salón se encuentra bloqueado. Pon en conocimiento a tu profesor para que pueda resolverlo!";
                _refBtnDoJoin.Mode_TryAgain();
                break;

            // On cancel the popup is only hidden; ClosePopup_Click has already cleaned the input.
            case EnumErrorTypes.PROCESS_CANCELED:
                SetPopupJoin(false);
                break;

            // Any other error uses the default message for that error type.
            default:
                _refInput.Input.interactable = true;
                _refMessage.text = AppConstants.GetDefaultErrorMessage(sync.LastProcessError);
                _refBtnDoJoin.Mode_TryAgain();
                break;
        }

        // Cleared after every outcome, including cancel, so later closes don't set the cancel
        // flag.
        _isWSProcessing = false;
    }

    /// <summary>
    /// Verifica que todos los campos se encuentren correctos
    /// </summary>
    private bool IsValidForm()
    {
        return _refInput.IsValid();
    }

    /// <summary>
    /// Manges the pop-up view
    /// </summary>
    /// <param name="show"></param>
    private void SetPopupJoin(bool show)
    {
        _refPopupJoinClassroom.SetActive(show);
        // With worldPositionStays false, the logo keeps its local layout under the new parent.
        _refLogoAnim.transform.SetParent((show == true) ? _refLogoContainerJoin : _refLogoContainerMain, false);
    }
    #endregion

    #endregion
}
