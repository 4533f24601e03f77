using UnityEngine;

/// <summary>
/// Cambia la BGM al iniciar y se desactiva.
/// </summary>
public class LoadBGM : MonoBehaviour {

    /// <summary>
    /// Pista por cargar.
    /// </summary>
    [SerializeField] private EnumTracklist _trackToLoad;

    // Use this for initialization
    void Start () {
        if (ProjectValues.AllowDebugging) { Debug.Log ( "Cargando la musica de la escena." ); }

        if (BackgroundMusic.Exists) {
            BackgroundMusic.StaticInstance.ChangeBGM ( _trackToLoad );
        }

        // One-shot: deactivates after setting the track, even when no BackgroundMusic exists.
        gameObject.SetActive ( false );
    }
}
