using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Action = System.Action;
using System.Collections;

public class UrlsMenu : MonoBehaviour {
    // ================================== OBJECT REFERENCES
    [HeaderAttribute("URL")]
    [SerializeField] private Text _refCurrentUrl;
    [SerializeField] private InputValidation _refInputUrl;
    [SerializeField] private InputValidation _refInputPort;

    [SerializeField] private readonly GameObject _refURLConfig;
    [SerializeField] private readonly GameObject _refLoginMenu;

    [SerializeField] private StandardButton _refSetURL;

    [SerializeField] private readonly GameObject _refExit;

    // ================================== NORMAL FUNCTIONS
    void RefreshUI() {
        var url = NetworkValues.ServerURL;

        if (string.IsNullOrEmpty(url)) {
            _refCurrentUrl.text = "(URL de servidor no ingresada)";
            _refInputUrl.Value = string.Empty;
            _refInputPort.Value = string.Empty;
        } else {
            /* Se extrae la IP del servidor, debido a que el inputfield solo va a poder tener la IP y PUERTO por separado.
			 * Comportamiento, al ingresar "http://servidor.example:3988", se rescata "http://servidor.example" en 
			 * urlWithoutPort y se rescata el puerto (3988) en port.
			 * Esta implementación permite ingresar el nombre de host y no solo su IP.*/
            string urlWithoutPort;
            string port;

            var head = url.StartsWith("http:") ? 5
                        : (url.StartsWith("https:") ? 6 : 0);
            head = url.IndexOf(":", head);
            if( head != -1 ) {
                // The port ends at the first '/' after its colon; in the example tail is 16.
                var tail = url.IndexOf("/", head);
                // Si por algun motivo falta el ultimo '/', el largo del string es el final de la url
                if( tail == -1 ) {
                    tail = url.Length;
                }
                urlWithoutPort = url.Substring(0, head) + url.Substring(tail);
                port = url.Substring(head + 1, tail - head - 1);
            } else {
                // With no port colon, the whole URL goes to the input and the port field stays
                // empty.
                urlWithoutPort = url;
                port = string.Empty;
            }

            _refCurrentUrl.text = url;
            _refInputUrl.Value = urlWithoutPort;
            _refInputPort.Value = port;
        }
    }

    /// <summary>
    /// Obtiene la URL completa (con la información del input y port), como debe ser guardada en NetworkValues,
    /// con la / al final (imprescindible) y el esquema HTTP o HTTPS.
    /// </summary>
    private string FullAddress {
        get {
            var baseUrl = _refInputUrl.Value;
			var port = _refInputPort.Value;

			var head = baseUrl.StartsWith("http://") ? 7
						: (baseUrl.StartsWith("https://") ? 8 : 0);
			var tail = baseUrl.IndexOf("/", head);
			if( tail == -1 ) {
				tail = baseUrl.Length;
			}
            /* Si hay puerto, se inserta '(puerto)(url)' donde (url) debe contener la '/' inicial: ':XXXX/'
			 * de otra forma, no se llama al método de inserción debido a que no hay puerto */
            if (!string.IsNullOrEmpty(port)) {
                baseUrl = baseUrl.Substring(0, tail) + ":" + port + baseUrl.Substring(tail);
            }
            /* Si no hay '/' al final, inserta una */
            if (!baseUrl.EndsWith("/")) {
                baseUrl = baseUrl + "/";
            }

            return baseUrl;
        }
    }

    // ================================== MONOBEHAVIOUR FUNCTIONS
    void Awake() {
        // Only the port field is limited to whole numbers; the URL field keeps its own validation.
        _refInputPort.SetValidator(InputValidation.Validations.IsInt);
        // Refill the fields from the saved URL whenever either input starts.
        _refInputUrl.Started += RefreshUI;
        _refInputPort.Started += RefreshUI;
    }

    void Start() {
        // Saving stays disabled until a connection test passes.
        _refSetURL.Interactable = false;
        RefreshUI();
    }

    // ================================== ON CLICK ONLY
    public void ActivateConfigureURLPanel() {
        GetComponentInParent<ProfileIxmelioManager>().ActivatePanel(ProfileIxmelioManager.PanelId.UrlConf);
        RefreshUI();
    }

    public void OnClick_CheckURL() {
        if (!_refInputUrl.IsValidInputData()) {
            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Ingrese una URL válida", BasePopup.DialogResult.Agree, null);
            _refSetURL.Interactable = false;
        } else if (_refInputUrl.Value == "http://203.0.113.10/om-api/" ||
            _refInputUrl.Value == "http://app-server.example/" ||
            _refInputUrl.Value == "http://203.0.113.11/om-api/" ||
            _refInputUrl.Value == "http://203.0.113.12/om-api-test/") {
            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + "Ingresada URL no permitida: " + _refInputUrl.Value);
            }

            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "URL no permitida", BasePopup.DialogResult.Agree, null);
            _refSetURL.Interactable = false;
        } else {
            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + "Testing url: " + _refInputUrl.Value);
            }
            StartCoroutine(CheckURLConnection());
        }
    }
    
    private static readonly string CN = typeof(UrlsMenu).Name + ": ";
    /// <summary>
    /// Tests the typed address by requesting DateTimeSync.php; only a success enables the save
    /// button.
    /// </summary>
    private IEnumerator CheckURLConnection() {

        // Set by the popup's Cancel button and read by the transaction, which lets the user stop
        // the request.
        var cancel = new RefBool(false);

        PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject,
            "Cargando...", BasePopup.DialogResult.Cancel,
            (s, e) => { cancel.Value = (e.Answer == BasePopup.DialogResult.Cancel); });

        var wst = new WST(FullAddress + "DateTimeSync.php", null);
        yield return wst.MultiprocessTransaction(cancel);

        if (wst.IsLastProccessOK) {
            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Conexión exitosa", BasePopup.DialogResult.Agree, null);
            _refSetURL.Interactable = true;
        } else {
            // A user cancel is not reported as an error, but saving stays disabled.
            if (wst.LastProcessError != EnumErrorTypes.PROCESS_CANCELED) {
                PopupMessage.ShowDefaultErrorMessage(wst.LastProcessError, gameObject);
            }
            _refSetURL.Interactable = false;
        }
    }

    public void OnClicK_SetUrl() {
        // After the path is saved the app has to be restarted, so the dialog's only choice closes
        // it.
        ComNetworkValues.SaveAndLoadWebservicePath(FullAddress);
        PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject,
            "<size=150>URL Establecida</size>" +
            "\n" +
            "Por favor, inicie nuevamente el aplicativo",
            BasePopup.DialogResult.CloseApp,
            (a, b) => { ComSessionValues.QuitOnClick(); });
    }
}
