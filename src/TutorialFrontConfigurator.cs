using UnityEngine;
using UnityEngine.UI;

public class TutorialFrontConfigurator : MonoBehaviour {

    private static readonly string CN = OMUtilities.DebugClassNameLabel<TutorialFrontConfigurator>();

    /*=======================================
    * Instancia del script
    * =====================================*/
    public static TutorialFrontConfigurator Instance;

    /*=======================================
    * per instance properties
    * =====================================*/
    [SerializeField] private Text _refTxtTutorialMsg;
    [SerializeField] private Image _refImgNPCRight;
    [SerializeField] private Image _refImgNPCLeft;

    private TutorialBackConfigurator backConfigurator;
    public TutorialBackConfigurator BackConfigurator {
        get { return backConfigurator; }
        set { backConfigurator = value; }
    }

    public enum EnumNPCSides {
        RIGHT,
        LEFT
    };

    /// <summary>
    /// Picks which NPC image is shown for a tutorial screen, then sets the message text; ids in no
    /// case leave the images as they were and only change the text.
    /// </summary>
    public void SetTutorialMsg(int tutorialMsgNum) {
        switch (tutorialMsgNum) {
            case 1:
            case 2:
            case 3:
            case 7: // screen mandatory
            case 8: // screen perspective cycle
            case 9:
            case 10:
            case 11:
            case 12:
            case 13: // screen mandatory
            case 14: // screen skip
            case 15: // screen mandatory
            case 19: // screen mandatory
            case 20:
            case 21: // screen mandatory
            case 26: // screen mandatory
            case 27: // screen mandatory
            case 28: // screen mandatory
            case 29: // screen mandatory
            case 30: // screen mandatory
            case 31: // screen mandatory
            case 32: // screen mandatory
            case 33: // screen mandatory
            case 34: // screen mandatory
                SetNPCImage(EnumNPCSides.RIGHT);
                break;
            case 4:
            case 5:
            case 6:
            case 22:
            case 23:
            case 35: //mandatory
            case 36: //mandatory
                SetNPCImage(EnumNPCSides.LEFT);
                break;
            case 16: // screen dont sabotage
            case 17: // screen target avatar
            case 18: // screen first turn
            case 24: // screen first turn 3
            case 25: // screen mandatory
                // On 5:3 and 16:10 screens the left NPC is shrunk so it does not crowd the message
                // on these screens.
                switch (ProjectValues.AspectRatio) {
                    case EnumAspectRatios._5_3:
                    case EnumAspectRatios._16_10:
                        // narrow the image for 'bad' aspect ratios
                        SetNPCImage(EnumNPCSides.LEFT, true); 
                        break;
                    default:
                        SetNPCImage(EnumNPCSides.LEFT);
                        break;
                }
                break;
        }

        _refTxtTutorialMsg.text = Strings.Game.getTutorialMessage(tutorialMsgNum);
    }

    public static Vector3 smallScaleV3 = new Vector3(.73f, .73f, 1);

    /// <summary>
    /// Both images are reset to full scale first, so a shrink from an earlier screen never carries
    /// over to the next one.
    /// </summary>
    public void SetNPCImage(EnumNPCSides side, bool lowerScale = false) {
        _refImgNPCLeft.gameObject.transform.localScale
            = _refImgNPCRight.gameObject.transform.localScale
            = Vector3.one;

        switch (side) {
            case EnumNPCSides.RIGHT:
                _refImgNPCRight.gameObject.SetActive(true);
                _refImgNPCLeft.gameObject.SetActive(false);
                if (lowerScale) {                    
                    _refImgNPCRight.gameObject.transform.localScale = smallScaleV3;
                }
                break;
            case EnumNPCSides.LEFT:
                _refImgNPCRight.gameObject.SetActive(false);
                _refImgNPCLeft.gameObject.SetActive(true);
                if (lowerScale) {
                    _refImgNPCLeft.gameObject.transform.localScale = smallScaleV3;
                }
                break;
        }
    }

    public static bool Exists {
        get { return Instance != null; }
    }

    /// <summary>
    /// Builds the tutorial objects once, on first call, and reuses them for every later screen id.
    /// </summary>
    public static void ShowTutorialScreen(int screenId, Transform transform) {
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "Mostrando TutorialScreen " + screenId);
        }

        // criterio: si no existe,
        // se crea un objeto con este componente
        // y designaremos dicho objeto como 'por defecto' 
        // en la propiedad Instance
        if (Exists == false) {
            // create the tutorial configurator
            TutorialFrontConfigurator _frontConfigurator
                = Instantiate(PrefabLib.Tutorial.TutorialFrontConfigurator).GetComponent<TutorialFrontConfigurator>();
            TutorialBackConfigurator _backConfigurator
                = Instantiate(PrefabLib.Tutorial.TutorialBackConfigurator).GetComponent<TutorialBackConfigurator>();

            // assign the background configurator
            _backConfigurator.transform.SetParent(_frontConfigurator.transform);
            // The back configurator goes first among the front's children so it draws behind the
            // message and NPC images.
            _backConfigurator.transform.SetAsFirstSibling();

            // se asume que si la instancia no existe,
            // los tutoriales son llamados en nuevos contextos 
            // por lo que hay que setear el transform para asignar la localizacion
            // de la instancia de tutorial en el canvas correspondiente.
            _frontConfigurator.transform.SetParent(transform, worldPositionStays: false);
            // First sibling puts the tutorial under the other children of the given transform.
            _frontConfigurator.transform.SetAsFirstSibling();

            /* IMPORTANTE
             * SOLO cuando arranca el tutorial (i.e. SOLO cuando se
             * genera el configurador por primera vez) se fuerza
             * una actualizacion en el size del contenedor del tutorial
             */
            _backConfigurator.initializeSize();

            // finalmente, se designa la instancia del
            // configurador de tutoriales
            Instance = _frontConfigurator;
            Instance.BackConfigurator = _backConfigurator;
        }

        // a partir de aqui, la 'instancia' es ocupada
        // para mostrar el tutorial solicitado
        Instance.gameObject.SetActive(true);
        Instance.SetTutorialMsg(screenId);
        // Both halves receive the same id so the message and the background always match.
        Instance.BackConfigurator.SetTutorialId(screenId);
    }

    /// <summary>
    /// Only deactivates the instance; Instance stays set, so a later ShowTutorialScreen does not
    /// build it again.
    /// </summary>
    public static void HideTutorialScreen() {
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "Ocultando TutorialScreen.");
        }

        if (Exists) {
            Instance.gameObject.SetActive(false);
        } else if (ProjectValues.AllowDebugging) {
            Debug.LogWarning(CN + "TutorialScreen no está activo.");
        }
    }
}
