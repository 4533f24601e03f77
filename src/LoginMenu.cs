/*
 * Login screen that enters a profile by its numeric ID, creates a guest session, or opens a hidden
 * panel after repeated clicks. Entering by ID runs as a coroutine: it parses the text,
 * synchronizes the profile with the server and associates it with this device. On success it
 * stores the ID in the session before switching to the profile scene. Each failure path ends in a
 * popup chosen by the synchronization result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRAVIVIA;

public class LoginMenu : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<LoginMenu>();

    /// <summary>
    /// Number of clicks on the hidden button needed to open the hidden panel.
    /// </summary>
    private const int HIDDEN_NUM_CLICKS = 13;

    [Header("Object References")]
    [SerializeField]
    private HeaderManager _refHeader;
    [SerializeField]
    private InputValidation _refInput;

    private int _hiddenCounter = 0;

    /// <summary>
    /// Looked up on every access, so it follows whichever Canvas is the nearest parent at that
    /// moment.
    /// </summary>
    private GameObject ThisCanvas { get { return GetComponentInParent<Canvas>().gameObject; } }

    private void OnEnable()
    {
        _refHeader.SetValues(AppConstants.EnumSubjects2017.NONE, "Ingreso a perfil");
    }
    
    private void LoadProfileIntoUI(int id)
    {
        if(ProjectValues.AllowDebugging)
            Debug.Log(CN + ": Cargando escena ProfilePlaystore con perfil obtenido del WS...");

        ComSessionValues.SetEntryIxmelioRequestId(id);
        ComSceneSwitch.GoProfilePlaystore();
    }

    private IEnumerator EnterProfileByID(string id)
    {
        RefBool isCancel = new RefBool(false);

        int numberId = 0;
        try
        {
            // int.Parse throws on text such as "12a" or on a value above Int32.MaxValue; the catch
            // shows a format message and ends the coroutine.
            numberId = int.Parse(id);
        }
        catch (Exception e)
        {
            if(ProjectValues.AllowDebugging) Debug.Log("Error al ingresar DNI: " + e.Message);
            PopupMessage.ShowMessage(ThisCanvas, "El formato no es correcto", PopupMessage.DialogResult.Agree, (p,o)=> isCancel.Value = true);
            yield break;
        }
        

        // Choosing Cancel here sets isCancel, which is passed on to the device association
        // request.
        PopupMessage.ShowMessage(ThisCanvas, "Cargando...", PopupMessage.DialogResult.Cancel, (s, e) =>
        {
            if(e.Answer == PopupMessage.DialogResult.Cancel)
                isCancel.Value = true;
        });

        // Starts as Correct and is overwritten by the callback; association runs only when
        // synchronization leaves it Correct.
        AppConstants.SyncResult syncResult = AppConstants.SyncResult.Correct;
        EnumErrorTypes lastProcessError = EnumErrorTypes.NO_ERROR;
        yield return ComSessionValues.SyncronizeProfile(numberId, (x, y, z) => { syncResult = x; lastProcessError = y; });

        bool asocCorrect = false;
        if(syncResult == AppConstants.SyncResult.Correct)
        {
            if(ProjectValues.AllowDebugging) Debug.Log(CN + "Asociando perfil " + id + " a dispositivo en el WS...");

            ProfileSync wsh = new ProfileSync();
            yield return wsh.AsociateProfileToDevice(numberId, (r) => { asocCorrect = r; }, isCancel);
            lastProcessError = wsh.LastProcessError;

            if(ProjectValues.AllowDebugging) Debug.Log(CN + (asocCorrect? "Perfil asociado al WS." : "Error al asociar perfil a WS."));
        }

        // Success needs both steps. Otherwise the message depends on the synchronization result,
        // with the last recorded error as the fallback. For example, a sync that returned Correct
        // but then failed association shows the default message for the association's error.
        if(asocCorrect)
        {
            LoadProfileIntoUI(numberId);
        }
        else if(syncResult == AppConstants.SyncResult.IdNonExistent)
        {
            PopupMessage.ShowMessage(ThisCanvas, "¡DNI no registrado!", BasePopup.DialogResult.Agree, null);
        }
        else if(syncResult == AppConstants.SyncResult.BDError)
        {
            PopupMessage.ShowMessage(ThisCanvas, "¡Oh no, No se logró guardar el perfil!", BasePopup.DialogResult.Agree, null);
        }
        else
        {
            PopupMessage.ShowDefaultErrorMessage(lastProcessError, gameObject);
        }
    }

    private bool IsIDNCorrectFormat(string idn)
    {
        return true;
    }
    
    public void OnClick_Enter()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);

        // Refuses to start when no server URL is configured, before the input is checked.
        if(string.IsNullOrEmpty(NetworkValues.ServerURL))
        {
            PopupMessage.ShowMessage(ThisCanvas, "No se ha configurado la URL del servidor", BasePopup.DialogResult.Agree, null);
            return;
        }

        if(!_refInput.IsValid())
        {
            PopupMessage.ShowMessage(ThisCanvas, "Ingresa los datos solicitados", BasePopup.DialogResult.Agree, null);
            return;
        }
        
        StartCoroutine(EnterProfileByID(_refInput.Value));
    }

    public void OnClick_Guest()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);

        // Only an Agree answer creates the guest. The profile is inserted into the local database
        // before loading, and a failed insert shows an error instead.
        PopupConfirmation.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Se creará una sesión de invitado, ¿estás seguro?", (o, e) =>
        {
            if(e.Answer == PopupMessage.DialogResult.Agree) // si eligió si
            {
                ProfileClass profileClass = ComSessionValues.CreateGuestUser();

                if(ComSessionValues.DaoTools.Insert_ProfileClass(profileClass))
                {
                    LoadProfileIntoUI(profileClass.Profile.id);
                }
                else
                {
                    PopupMessage.ShowMessage("¡Oh no, No se logró guardar el perfil!", BasePopup.DialogResult.Agree);
                }
            }
        });
    }

    public void OnClick_HiddenMenu()
    {
        _hiddenCounter++;
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Click en hidden button " + _hiddenCounter);

        // The counter resets after opening, so every 13th click opens the panel again.
        if(_hiddenCounter == HIDDEN_NUM_CLICKS)
        {
            GetComponentInParent<ProfileIxmelioManager>().ActivatePanel(ProfileIxmelioManager.PanelId.Hidden);
            _hiddenCounter = 0;
        }
    }
}
