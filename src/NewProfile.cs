/*
 * Button handler that logs the click when debugging is allowed, plays the standard click sound and
 * switches to the user-creation scene.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class NewProfile : MonoBehaviour
{
    private static readonly string CN = typeof(NewProfile).Name + ": ";

    public void OnClick()
    {
        if(ProjectValues.AllowDebugging)
            Debug.Log(CN + "Click en NewProfile.");

        PersistentSFX.PlayStandardButtonSfx();
        ComSceneSwitch.GoCreateUserScene();
    }
}
