/*
 * Loads a student profile onto the device from a user code and a classroom code typed into two
 * validated inputs. The load button checks both inputs for content and then for length before it
 * starts DownloadProfile. DownloadProfile shows a cancellable loading popup and passes its RefBool
 * cancel flag to every network step. It fetches the profile and stops if the profile already
 * exists locally. Otherwise it asks the server to associate the profile with this device, inserts
 * it, then fetches and stores its classroom. Cancelled steps end without a message, and other
 * failures show one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TeachersManager : MonoBehaviour
{
    [Header("Object References")]
    [SerializeField]
    private HeaderManager _refHeader;

    [SerializeField]
    private InputValidation _refInputUserCode;

    [SerializeField]
    private InputValidation _refInputClasroomCode;

    private static readonly string CN = typeof(TeachersManager).Name + ": ";

    private void Start()
    {
        // The header gets no subject, the title text, and a callback that opens the profile store
        // scene.
        _refHeader.SetValues(
            AppConstants.EnumSubjects2017.NONE,
            "Cargar perfil",
            true,
            () => ComSceneSwitch.GoProfilePlaystore(),
            false);
    }

    public void OnClick_ButtonLoadProfile()
    {
        PersistentSFX.PlayStandardButtonSfx();

        // Content is checked before length, so an empty form gets the prompt to enter the data,
        // not the character-count message.
        if (IsFormValid())
        {
            if (IsLengthValid())
            {
                StartCoroutine(DownloadProfile(
                    _refInputUserCode.Value,
                    _refInputClasroomCode.Value));
            }
            else
            {
                PopupMessage.ShowMessage(
                    transform.GetComponentInParent<Canvas>().gameObject,
                    "La cantidad de caracteres ingresada es incorrecta", BasePopup.DialogResult.Agree, null);
            }
        }
        else
        {
            PopupMessage.ShowMessage(
                transform.GetComponentInParent<Canvas>().gameObject,
                "Ingresa los datos solicitados", BasePopup.DialogResult.Agree, null);
        }
    }

    private bool IsFormValid()
    {
        // The non-short-circuit & calls IsValidInputData on both inputs even when the first one
        // fails.
        return _refInputUserCode.IsValidInputData()
            & _refInputClasroomCode.IsValidInputData();
    }

    private bool IsLengthValid()
    {
        // Uses the same non-short-circuit pattern for the length check, so both inputs are always
        // evaluated.
        return _refInputUserCode.IsValidLength()
            & _refInputClasroomCode.IsValidLength();
    }

    private IEnumerator DownloadProfile(
        string userCode,
        string classroomCode)
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN
                + "Descargando perfil solicitado del salón "
                + classroomCode
                + " con codigo de perfil "
                + userCode
                + " ...");

        #region Performing the download.

        // RefBool is shared by reference, so setting Value in the popup callback reaches the
        // network calls already in progress; it becomes true only when the popup answer is Cancel.
        var cancel = new RefBool(false);
        PopupMessage.ShowMessage(
            transform.GetComponentInParent<Canvas>().gameObject,
            "Cargando...",
            BasePopup.DialogResult.Cancel,
            (s, e) => cancel.Value = e.Answer == BasePopup.DialogResult.Cancel);

        var wsh = new ClassroomSync();
        DRAVIVIA.ProfileClass profileC = null;
        // GetClassroomProfile sets this through a callback; it is read only when the error is
        // ERROR_UNPROCESSABLE, to choose the school-version message.
        bool unprocessableCauseLocalClassroom = false;
        yield return wsh.GetClassroomProfile(
            userCode,
            classroomCode,
            x => profileC = x,
            cancel,
            functionUnprocessableCauseLocalClassroom => unprocessableCauseLocalClassroom = functionUnprocessableCauseLocalClassroom);

        #endregion

        // wsh is reused for the classroom request later, so its status for the profile request is
        // read here, right after that yield.
        if (wsh.IsLastProcessOK)
        {
            if (ProjectValues.AllowDebugging)
                Debug.Log(CN + "Insertando perfil descargado en la BD...");

            // A profile already in the local database is not stored again; the user is told and
            // sent to the profile menu.
            if (new DRAVIVIA.DaoProfile().dbo_Exist(profileC.Profile.id))
            {
                if (ProjectValues.AllowDebugging)
                    Debug.Log(CN + "...perfil " + profileC.Profile.id + " ya existe en la BD!");

                PopupMessage.ShowMessage(
                    "¡Tu datos ya estaban cargados!",
                    BasePopup.DialogResult.Agree,
                    (e, s) => ComSceneSwitch.GoProfileMenuScene());
            }
            else
            {
                if (ProjectValues.AllowDebugging)
                    Debug.Log(CN + "Enviando confirmación des descarga...");

                var sync = new ProfileSync();
                bool result = false;
                // The association request runs before the local insert, so a profile the server
                // refuses to bind is never stored. If this step is cancelled, no message is shown.
                yield return sync.AsociateProfileToDevice(profileC.Profile.id, x => result = x, cancel);

                if (sync.IsLastProcessOK && result)
                {
                    bool dsSucces;
                    // An exception from the insert is treated the same as a false result and leads
                    // to the save-error message.
                    try
                    {
                        dsSucces = ComSessionValues.DaoTools.Insert_ProfileClass(profileC);
                    }
                    catch
                    {
                        dsSucces = false;
                    }

                    if (dsSucces)
                    {
                        if (ProjectValues.AllowDebugging)
                            Debug.Log(CN + "...perfil " + profileC.Profile.id + " insertado correctamente...");

                        DRAVIVIA.Classroom_BE classroom = null;
                        // The profile row is already stored at this point. The classroom request
                        // shares the same cancel flag, and if it fails or is cancelled, only an
                        // error popup or nothing follows.
                        yield return wsh.GetClassroom(profileC.Profile.id, profileC.Profile.id_classroom, x => classroom = x, cancel);

                        if (wsh.IsLastProcessOK)
                        {
                            try
                            {
                                if (ProjectValues.AllowDebugging)
                                    Debug.Log("TeachersManager.DownloadProfile()... Intentando colocar el salon con Transaccion.");
                                // The first attempt stores the classroom with one UpdateOrInsert
                                // call; if that throws, the catch retries with separate exists,
                                // update and insert calls.
                                dsSucces = new DaoClassroom().dbo_UpdateOrInsert(classroom);
                            }
                            catch (System.Exception e)
                            {
                                if (ProjectValues.AllowDebugging)
                                    Debug.Log("TeachersManager.DownloadProfile()... Mensaje de Excepcion: " + e.Message);

                                if (ProjectValues.AllowDebugging)
                                    Debug.Log("TeachersManager.DownloadProfile()... Intentando colocar el salon sin Transaccion." + e.Message);

                                var daoClassroom = new DaoClassroom();
                                try
                                {
                                    // An existing classroom id is updated and a new one inserted;
                                    // an exception here is final and marks the save as failed.
                                    if (daoClassroom.dbo_Exists(classroom.id))
                                        daoClassroom.dbo_Update(classroom);
                                    else
                                        daoClassroom.dbo_Insert(classroom);
                                    dsSucces = true;
                                }
                                catch (System.Exception e2)
                                {
                                    if (ProjectValues.AllowDebugging)
                                        Debug.Log("TeachersManager.DownloadProfile()... Mensaje de Excepcion irrecuperable: " + e2.Message);
                                    dsSucces = false;
                                }
                            }

                            // On success, the message's callback switches to the profile menu
                            // scene.
                            if (dsSucces)
                            {
                                PopupMessage.ShowMessage(
                                    "¡Tus datos fueron cargados correctamente!",
                                    BasePopup.DialogResult.Agree,
                                    (e, s) => ComSceneSwitch.GoProfileMenuScene());
                            }
                            else
                            {
                                if (ProjectValues.AllowDebugging)
                                    Debug.LogWarning(CN + "...Error al ingresar classroom "
                                        + (classroom == null ? "null" : classroom.id.ToString())
                                        + " a la BD:.. ");

                                PopupMessage.ShowMessage("¡Oh, no! ¡No se pudo guardar los datos!", BasePopup.DialogResult.Agree);
                            }
                        }
                        else if (wsh.LastProcessError != EnumErrorTypes.PROCESS_CANCELED)
                        {
                            // A cancelled classroom request shows nothing; other errors go to the
                            // default error popup.
                            PopupMessage.ShowDefaultErrorMessage(
                                wsh.LastProcessError,
                                gameObject);
                        }
                    }
                    else
                    {
                        if (ProjectValues.AllowDebugging)
                            Debug.LogWarning(CN + "...Error al ingresar perfil "
                                + profileC.Profile.id
                                + " a la BD:.. ");

                        PopupMessage.ShowMessage("¡Oh, no! ¡No se pudo guardar los datos!", BasePopup.DialogResult.Agree);
                    }
                }
                else if (sync.LastProcessError != EnumErrorTypes.PROCESS_CANCELED)
                {
                    // A refused association with no cancel also ends at the default error popup,
                    // and nothing is stored.
                    PopupMessage.ShowDefaultErrorMessage(
                        sync.LastProcessError,
                        gameObject);
                }
            }
        }
        else if (wsh.LastProcessError == EnumErrorTypes.ERROR_UNPROCESSABLE
                || wsh.LastProcessError == EnumErrorTypes.ERROR_WS_PROFILE_NOTFOUND)
        {
            // Wrong codes and unknown profiles share one message, except ERROR_UNPROCESSABLE with
            // the local-classroom flag set, which gets the school-version message.
            if (wsh.LastProcessError == EnumErrorTypes.ERROR_UNPROCESSABLE && unprocessableCauseLocalClassroom)
                PopupMessage.ShowMessage("¡Oh, no!\n¡Este es un perfil de la versión colegios y no puede ser descargado!", BasePopup.DialogResult.Agree, null, 1080);
            else
                PopupMessage.ShowMessage("¡Oh, no! ¡Estos datos no son correctos!", BasePopup.DialogResult.Agree);
        }
        else if (wsh.LastProcessError != EnumErrorTypes.PROCESS_CANCELED)
        {
            // Any other error except a cancel falls through to the default error popup.
            PopupMessage.ShowDefaultErrorMessage(
                wsh.LastProcessError,
                gameObject);
        }
    }

    /// <summary>
    /// Both info buttons show the same hint text.
    /// </summary>
    public void BtnInfoMessageUserCode_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        PopupMessage.ShowMessage("Ingrese el código\nque aparece\nen la plataforma.", BasePopup.DialogResult.Close);
    }

    public void BtnInfoMessageClassroomCode_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
        PopupMessage.ShowMessage("Ingrese el código\nque aparece\nen la plataforma.", BasePopup.DialogResult.Close);
    }
}
