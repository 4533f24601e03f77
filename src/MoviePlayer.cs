/*
 * Drives a scene's video playback. Awake chooses the test video, Start builds a MobileMovieConfig
 * from GameValues.VideoName and the background colour, and when OnStartPlay is set it runs that
 * config's PlayVideo coroutine with EndExecution as the callback. EndExecution then either
 * switches scene, by GameValues.EndGameMode, or hides this object. The order matters, because the
 * testing name must be stored in GameValues before Start reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVIVIA;
using UnityEngine.SceneManagement;

public class MoviePlayer : MonoBehaviour {

    /// <summary>
    /// Detección de errores.
    /// </summary>
    static readonly string CN = OMUtilities.DebugClassNameLabel<MoviePlayer> ();

#region[Fields and Props]

    [Header ( "Testing Mode" )] 
    public bool Testing;
    public GameConstants.EnumEnemies Video;
    public EnumProfileGender Gender;

    public bool Fullscreen = false;
    public bool OnEndChangeScene;                        
    public bool OnStartPlay;

    [Header ( "Playback Controls" )]
    public Color backgroundColor = Color.black;        
    public KeyCode KeyPause;               
    public KeyCode KeyStop;                

    [Header ( "Component References" )]
    [SerializeField] private RectTransform _canvasRect;
    [SerializeField] private RectTransform _rectComponent;  
    [SerializeField] private RawImage _imgComponent;       
    [SerializeField] private AudioSource _audioComponent;

    private MovieConfig _movieConfig;

#endregion[Fields and Props]

#region[Methods]

    void Awake () {
        _tSelectVideo ();
    }

    void Start () {
        // The control mode defaults to Hidden and the scaling mode to Fill.
        _movieConfig = new MobileMovieConfig ( GameValues.VideoName, backgroundColor );

        if (OnStartPlay) {
            if (ProjectValues.AllowDebugging) { Debug.Log ( CN + "... Iniciando: " + GameValues.VideoName ); }
            StartCoroutine ( _movieConfig.PlayVideo ( EndExecution ) );
        }
    }

    private void EndExecution () {
        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}... terminó ejecución: {GameValues.VideoName}" ); }
        // With OnEndChangeScene off, the object is only deactivated and the scene stays loaded.
        if (OnEndChangeScene) {
            if (GameValues.EndGameMode) {
                ComSceneSwitch.GoBoardGameScene ();
            } else {
                ComSceneSwitch.GoCanalizationGameScene ();
            }
        } else {
            this.gameObject.SetActive ( false );
        }
    }

    private void _tSelectVideo () {
        // Debugging is switched on whether or not Testing is set, so this class's logs always
        // print.
        ComProjectValues.SetAllowDebugging ( true );
        if (Testing) { 
            // Enemies without a case here leave GameValues.VideoName unchanged.
            switch (Video) {
                case GameConstants.EnumEnemies.AMUNET_SIRA:
                GameValues.VideoName = "Amunet_AF";
                break;

                case GameConstants.EnumEnemies.MAO_AN_XI:
                GameValues.VideoName = "Mao_AF";
                break;

                case GameConstants.EnumEnemies.FERNANDO_FABBRI:
                GameValues.VideoName = "Ferdinando_AF";
                break;

                case GameConstants.EnumEnemies.NORIS_ANDREEV:
                GameValues.VideoName = "Noris_AF";
                break;

                case GameConstants.EnumEnemies.ALYSSA_PORTER:
                GameValues.VideoName = "Alyssa_AF";
                break;

                case GameConstants.EnumEnemies.F_HAYDEN:
                // Picks the variant from the logged-in profile's gender. Any value other than "M"
                // or "F" keeps the previous name, and the call needs SessionValues.CurrentUserInfo
                // to be set.
                if (SessionValues.CurrentUserInfo.Profile.gender == "M") {
                    GameValues.VideoName = "Hayden_nino_AF";
                } 
                if (SessionValues.CurrentUserInfo.Profile.gender == "F") {
                    GameValues.VideoName = "Hayden_nina_AF";
                }
                break;

                default:
                break;
            }
        }
        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}... Modo de prueba para: {GameValues.VideoName}" ); }
    }

#endregion[Methods]
}
