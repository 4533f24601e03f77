/*
 * Plays a video full screen on a handheld device through Handheld.PlayFullScreenMovie. It adds
 * control and scaling modes to the name and background colour kept by MovieConfig. PlayVideo is a
 * coroutine that always calls onEnd, either at once when no name is set or one end of frame after
 * starting the movie.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Contiene la configuración para la reproducción de vídeo.
/// </summary>
public class MobileMovieConfig : MovieConfig {

    /// <summary>
    /// Instancia el objeto padre MovieConfig.
    /// </summary>
    public MobileMovieConfig ( string videoName, Color backgroundColor, FullScreenMovieControlMode controlMod = FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode scalingMod = FullScreenMovieScalingMode.Fill ) {
        this.VideoName = videoName;
        this.BackgroundColor = backgroundColor;
        this.ControlMod = controlMod;
        this.ScalingMod = scalingMod;
	}

    public FullScreenMovieControlMode ControlMod { get; private set; }
    public FullScreenMovieScalingMode ScalingMod { get; private set; }

    /// <summary>
    /// Reproduce el vídeo.
    /// </summary>
    public override IEnumerator PlayVideo ( System.Action onEnd ) {
        // onEnd still runs here, so the caller's continuation, such as a scene change, happens
        // even without a video.
        if (string.IsNullOrEmpty ( VideoName )) {
            if(ProjectValues.AllowDebugging) { Debug.LogWarning ( $"{CN}... movieFileName is undefined" ); }
            onEnd ();
            yield break;
        }

        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}... Inciando video: {VideoName}" ); }
        // Once set, CancelOnInput stays on this instance, so a touch can skip any later playback
        // through this config.
        if (GameValues.CurrentEnemyIsAlreadyDefeated) {
            ControlMod = FullScreenMovieControlMode.CancelOnInput;
        }
        // The path comes from GameValues.VideoName, not from this object's VideoName. For example,
        // "Mao_AF" becomes the Android video bundle prefix followed by "Mao_AF.mp4".
        Handheld.PlayFullScreenMovie ( StreamAssets.BUNDLE_PATH_ANDROID_VIDEOS + GameValues.VideoName + ".mp4", BackgroundColor, ControlMod, ScalingMod );
        yield return new WaitForEndOfFrame ();
        onEnd ();
    }

    /// <summary>
    ///  De solo lectura cara detección de errores.
    /// </summary>
    static readonly string CN = OMUtilities.DebugClassNameLabel<MobileMovieConfig> ();

}
