using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Componente destinado a controlar y reiniciar el formulario (en este caso el objeto _refPopupConnectUser)
/// que contiene el elemento Toggle Group de la escena ProfileMenu.
/// </summary>
public class ResetForm : MonoBehaviour {

    // ================================== Object References (General) (Public)
    [HeaderAttribute("Ref Main Objects")]
    [SerializeField] private GameObject _refPopupConnectUser;

    // ================================== Object References (ProfileModeSelection) (Hide)
    [HeaderAttribute("Ref ProfileMode Form")]
    [SerializeField] private GameObject _refProfileModeSelection;
    [SerializeField] private Toggle _refRadioOnlineMode;
    [SerializeField] private Toggle _refRadioOfflineMode;
    [SerializeField] private Button _refBtnContinue;

    // ================================== Object References (TextLoading) (Hide)
    [HeaderAttribute("Ref TextLoading Form")]
    [SerializeField] private GameObject _refTextLoading;

    /// <summary>
    /// Every opening begins with both modes off and Continue disabled.
    /// </summary>
    public void Open() {
        if (ProjectValues.AllowDebugging) { Debug.Log("Opening Form..."); }
        this.Reset();
        _refPopupConnectUser.SetActive(true);
    }

    public void Close() {
        if (ProjectValues.AllowDebugging) { Debug.Log("Closing Form..."); }
        this.Reset();
        _refPopupConnectUser.SetActive(false);
    }

    /// <summary>
    /// Hides the mode choice and shows the loading text while a request is running.
    /// </summary>
    public void Loading() {
        if (ProjectValues.AllowDebugging) { Debug.Log("Setting Loading message on the Form..."); }
        _refProfileModeSelection.SetActive(false);
        _refTextLoading.SetActive(true);
    }

    /// <summary>
    /// Both toggles are cleared and Continue disabled, so a mode has to be picked again after each
    /// reset.
    /// </summary>
    public void Reset() {
        if (ProjectValues.AllowDebugging) {
            Debug.Log("Reseting Form...");
        }
        _refTextLoading.SetActive(false);
        _refRadioOfflineMode.isOn = false;
        _refRadioOnlineMode.isOn = false;
        _refBtnContinue.interactable = false;
        _refProfileModeSelection.SetActive(true);
    }
}
