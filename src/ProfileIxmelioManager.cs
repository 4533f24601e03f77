/*
 * Switches the profile menu between four panels (login, a hidden menu, a URL view and a URL
 * configuration) so that one is shown at a time, and sets the shared header's title and
 * back-button image to match. The last requested panel is kept in actualPanel. The header's back
 * button calls HandleReturn, which steps back one panel, from URL configuration to URL view to
 * hidden menu to login, and quits the application from login.
 */
using UnityEngine;

/// <summary>
/// Clase destinada a controlar el manager de la escena ProfileMenu.
/// </summary>
public class ProfileIxmelioManager : MonoBehaviour {

    /// <summary>
    /// Every scene load begins on the login panel, which also sets up the header for it.
    /// </summary>
    private void Awake() {
        ActivatePanel(PanelId.Login);
    }

    // ================================== OBJECT REFERENCES
    [HeaderAttribute("Object References")]
    [SerializeField] private GameObject _refLogin;
    [SerializeField] private GameObject _refHiddenMenu;
    [SerializeField] private GameObject _refUrlShow;
    [SerializeField] private GameObject _refUrlConfig;
    [SerializeField] private HeaderManager _refHeaderManager;

    // ================================== PREFAB REFERENCES
    [HeaderAttribute("Prefab References")]
    [SerializeField] private Sprite _refSprExit;
    [SerializeField] private Sprite _refHSprReturn;
    
    // ================================== EXTRA
    private PanelId actualPanel;
    /// <summary>
    /// Each panel's return leads to the value listed just before it; Login, the first, quits
    /// instead.
    /// </summary>
    public enum PanelId {
        Login,
        Hidden,
        UrlShow,
        UrlConf
    }

    // ================================== GENERAL FUNCTIONS
    public void ActivatePanel(PanelId id) {
        // Stored before the switch, so an unknown id is still kept here even though every panel
        // then stays hidden and only a warning is logged.
        actualPanel = id;
        // All four panels are hidden first, so only the requested one ends up visible.
        _refLogin.SetActive(false);
        _refHiddenMenu.SetActive(false);
        _refUrlShow.SetActive(false);
        _refUrlConfig.SetActive(false);
        switch (actualPanel) {
            case PanelId.Login:
                _refLogin.SetActive(true);
                _refHeaderManager.SetValues(AppConstants.EnumSubjects2017.NONE, "Ingreso a perfil", true,
                	HandleReturn, false);
                // Login shows the exit sprite because going back from it quits; the other panels
                // show the return sprite.
                _refHeaderManager.OverrideReturnBtnImg(_refSprExit);
                break;
            case PanelId.Hidden:
                _refHiddenMenu.SetActive(true);
                _refHeaderManager.SetValues(AppConstants.EnumSubjects2017.NONE, "Configuración", true, HandleReturn,
                                            false);
                _refHeaderManager.OverrideReturnBtnImg(_refHSprReturn);
                break;
            case PanelId.UrlShow:
                _refUrlShow.SetActive(true);
                _refHeaderManager.SetValues(AppConstants.EnumSubjects2017.NONE, "Configuración", true, HandleReturn,
                                            false);
                _refHeaderManager.OverrideReturnBtnImg(_refHSprReturn);
                break;
            case PanelId.UrlConf:
                _refUrlConfig.SetActive(true);
                _refHeaderManager.SetValues(AppConstants.EnumSubjects2017.NONE, "Configuración", true, HandleReturn,
                                            false);
                _refHeaderManager.OverrideReturnBtnImg(_refHSprReturn);
                break;
            default:
                if (ProjectValues.AllowDebugging) {
                    Debug.LogWarning(GetType().Name + ": No hay un panel con esta Id.");
                }
                break;
        }
    }

    /// <summary>
    /// Reads actualPanel, so it relies on ActivatePanel having run first, which Awake ensures.
    /// </summary>
    private void HandleReturn( ) {
        if (ProjectValues.AllowDebugging) { Debug.Log("Actual Panel: " + actualPanel); }
        switch (actualPanel) {
            case PanelId.Login:
                ComSessionValues.QuitOnClick();
                if (ProjectValues.AllowDebugging) { Debug.Log("Saliendo de la aplicación"); }
                break;
            case PanelId.Hidden:
                ActivatePanel(PanelId.Login);
                if (ProjectValues.AllowDebugging) { Debug.Log("Saliendo del Hidden Panel"); }
                break;
            case PanelId.UrlShow:
                ActivatePanel(PanelId.Hidden);
                if (ProjectValues.AllowDebugging) { Debug.Log("Saliendo del UrlShow Panel"); }
                break;
            case PanelId.UrlConf:
                // Going back from URL configuration lands on the URL view, not the hidden menu, so
                // reaching login from UrlConf takes three presses.
                ActivatePanel(PanelId.UrlShow);
                if (ProjectValues.AllowDebugging) { Debug.Log("Saliendo del UrlConfig Panel"); }
                break;
            default:
                if (ProjectValues.AllowDebugging) {
                    Debug.LogWarning(GetType().Name + ": Return no ha reconocido correctamente el Panel");
                }
                break;
        }
    }
}
