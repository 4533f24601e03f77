using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reproductor persistente de la música de fondo.
/// </summary>
public class BackgroundMusic : PersistentBehaviour {

    #region[Fields and Props]
    [Header ( "Object references" )]
    [SerializeField] private AudioSource _audioComponent;

    public static BackgroundMusic StaticInstance;

    [Header ( "Properties" )]
    [SerializeField] private int _idBGM;
    static bool _allowBGMusic = true;

    /// <summary>
    /// Verdadero si existe una instancia de esta componente.
    /// </summary>
    public static bool Exists {
        get {
            return StaticInstance != null;
        }
    }

    /// <summary>
    /// Permite la reproducción de la música de fondo.
    /// </summary>
    public static bool AllowBackgroundMusic {
        get {
            return _allowBGMusic;
        }
        set {
            _allowBGMusic = value;
            // Playback is applied immediately whenever the flag changes.
            RefreshState ();
        }
    }
    #endregion[Fields and Props]

    #region[Methods]
    void Awake () {

        if (Persist ()) {

            StaticInstance = this;

            // Only the persistent instance starts playback, ignoring AllowBackgroundMusic.
            _audioComponent.Play ();

        }
    }

    /// <summary>
    /// Cambia la BGM predeterminada.
    /// </summary>
    /// <param name="idBGM">Id de la nueva BGM.</param>
    public void ChangeBGM ( EnumTracklist idBGM ) {
        // Asking for the current track does nothing, so it does not restart.
        if ((int) idBGM == _idBGM) { return; }

        if (_audioComponent.isPlaying) {
            _audioComponent.Stop ();
        }
        _idBGM = (int) idBGM;
        _audioComponent.clip = SoundLib.Game.GetBGM ( idBGM );
        if (_allowBGMusic) {
            _audioComponent.Play ();
        }
    }

    /// <summary>
    /// Refresca el estado del reproductor de fondo.
    /// </summary>
    public static void RefreshState () {

        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}Refrescando estado." ); }

        if (Exists) {

            // Playback state is aligned with the flag in both directions; nothing happens when it
            // already matches.
            if (StaticInstance._audioComponent.isPlaying && !_allowBGMusic) {
                StaticInstance._audioComponent.Stop ();
            } else if (!StaticInstance._audioComponent.isPlaying && _allowBGMusic) {
                StaticInstance._audioComponent.Play ();
            }
        } else if (ProjectValues.AllowDebugging) {
            Debug.LogWarning ( "No existe una instancia de este objecto, operación detenida." );
        }
    }
    #endregion

    #region[Static Fields]
    /// <summary>
    /// De solo lectura para detecciopn de errores.
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ProfileInfoIcon> ( 0 );
    #endregion
}
