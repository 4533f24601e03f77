/*
 * Plays one sound effect at a time through a single AudioSource on an object that persists across
 * scenes. Awake makes the copy that Persist keeps the StaticInstance. The static wrappers forward
 * to that instance, or log a warning when none exists. Each clip is looked up in SoundLib.UI by
 * the enum's integer value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reproductor persistente de efectos de sonido.
/// </summary>
public class PersistentSFX : PersistentBehaviour {

    public static PersistentSFX StaticInstance;

    [SerializeField] private AudioSource _refAudioSource;

    public static bool Exists {
        get {
            return StaticInstance != null;
        }
    }

    #region[Methods]
    void Awake () {

        //Asegura que no se destruirá en la escena.
        if (Persist ()) {
            StaticInstance = this;
        }
    }

    public void PlayButtonSFX ( SFX sfx ) {
        // Replacing the clip and calling Play restarts the source, so a new sound cuts off the one
        // that is playing.
        _refAudioSource.clip = SoundLib.UI.ButtonSound ( (int) sfx );
        _refAudioSource.Play ();
    }

    public void PlayNotificationSFX ( SFX sfx ) {
        _refAudioSource.clip = SoundLib.UI.NotificationSound ( (int) sfx );
        _refAudioSource.Play ();
    }

    public static void PlayButtonSfx(SFX sfx) {
        if (Exists) {
            StaticInstance.PlayButtonSFX(sfx);
        } else if (ProjectValues.AllowDebugging) {
            Debug.LogWarning("La escena no contiene un objeto PersistenSFX, no se puede reproducir sonido.");
        }
    }

    public static void PlayNotificationSfx(SFX sfx) {
        if (Exists) {
            StaticInstance.PlayNotificationSFX(sfx);
        } else if (ProjectValues.AllowDebugging) {
            Debug.LogWarning("La escena no contiene un objeto PersistenSFX, no se puede reproducir sonido.");
        }
    }

    public static void PlayStandardButtonSfx () {
        // The standard button sound is INT_02, which is passed to SoundLib as id 2.
        PlayButtonSfx(SFX.INT_02); }
    #endregion

    #region Enums
    /// <summary>
    /// The values are set explicitly and have gaps. The cast to int passes each number, for example
    /// INT_13 as 13, and not its position in the list.
    /// </summary>
    public enum SFX { 
        INT_01 = 1, INT_02=2, INT_03=3, INT_04=4, INT_05=5, INT_06=6, INT_13=13, INT_15=15, INT_16=16, INT_17=17, INT_22=22, INT_23=23, INT_24=24, INT_07=7,
        INT_08=8, INT_10=10, INT_11=11, INT_18=18, INT_21=21, INT_27=27, INT_29=29
    }
    #endregion Enums
}
