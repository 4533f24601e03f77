/*
 * Checks the code typed into a hidden menu's input and either opens the URL panel or shows a
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class HiddenMenu : MonoBehaviour
{
    [Header("Object References")]
    [SerializeField]
    private InputValidation _refInputValidation;

    public void OnClick_CheckPassword() // button
    {
        // A match opens the URL panel and clears the input; a valid but different entry gets a
        // wrong-password message, and an invalid one gets a prompt.
        if(_refInputValidation.Value == "1814") 
        {
            GetComponentInParent<ProfileIxmelioManager>().ActivatePanel(ProfileIxmelioManager.PanelId.UrlShow);
            _refInputValidation.Value = string.Empty;
        }
        else if(_refInputValidation.IsValid())
        {
            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Contraseña incorrecta", BasePopup.DialogResult.Agree, null);
        }
        else
        {
            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Por favor, ingrese la contraseña", BasePopup.DialogResult.Agree, null);
        }
        
    }
}
