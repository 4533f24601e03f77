using System.Collections;
using UnityEngine;

/// <summary>
/// Contiene la configuración para la reproducción de vídeo.
/// </summary>
public abstract class MovieConfig {

    /// <summary>
    /// Construye la configuración de vídeo.
    /// </summary>
    protected MovieConfig () { }

    ///<summary>
    /// Obtiene o establece el color del fondo del vídeo.  
    /// </summary>
    public Color BackgroundColor { get; protected set; }
    /// <summary>
    /// Obtiene o establece el nombre del video a reproducir.
    /// </summary>
    public string VideoName { get; protected set; }

    /// <summary>
    ///  De solo lectura para detección de errores.
    /// </summary>
    static readonly string CN = OMUtilities.DebugClassNameLabel<MovieConfig> ();

    /// <summary>
    /// Reproduce el video.
    /// </summary>
    public virtual IEnumerator PlayVideo ( System.Action onEnd ) {
        // onEnd runs before the throw, so the callback still fires when the base is called by
        // mistake.
        onEnd ();
        throw new UnityException ( $"{CN} No debe correr esta función en su versión base." );
    }
}
