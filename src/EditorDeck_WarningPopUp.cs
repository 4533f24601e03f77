/*
 * Popup whose Show sets the message and activates it, while Hide plays a sound and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorDeck_WarningPopUp : MonoBehaviour
{
    [SerializeField] private Text txtMessageComponent;

    public void Show(string message)
    {
        txtMessageComponent.text = message;
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_16);
        gameObject.SetActive(false);
    }
}
