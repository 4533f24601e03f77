using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Define los estados del botón de join a un Clasroom
/// </summary>
public class ClassroomBtnDoJoin : MonoBehaviour {

    #region References
    
    [SerializeField]
    private InputField _refInput;

    [SerializeField]
    private Text _refTxtBtn;

    [SerializeField]
    private Image _refImgBtn;

    #endregion

    #region Images source

    [SerializeField]
    private Sprite _spGreen;

    [SerializeField]
    private Sprite _spRed;

    #endregion

    #region Modes

    /// <summary>
    /// Establece el modo de operación comenzar a unirse al salon
    /// </summary>
    public void Mode_DoJoin()
    {
        // Every mode except Loading makes the button clickable again.
        GetComponent<Button>().interactable = true;
        _refImgBtn.sprite = _spGreen;
        _refTxtBtn.text = "Unirse a un salón";
    }

    /// <summary>
    /// Establece el modo de operación de reintentar unirse al salón
    /// </summary>
    public void Mode_TryAgain()
    {
        GetComponent<Button>().interactable = true;
        _refImgBtn.sprite = _spGreen;
        _refTxtBtn.text = "Vuelve a intentarlo";
    }

    /// <summary>
    /// Establece el modo de continuar a la pantalla siguiente al haberse unido a un salón satisfactoriamente
    /// </summary>
    public void Mode_Continue()
    {
        GetComponent<Button>().interactable = true;
        _refImgBtn.sprite = _spGreen;
        _refTxtBtn.text = "Continuar";
    }

    /// <summary>
    /// Establece el modo de operación de cargando.
    /// </summary>
    public void Mode_Loading()
    {
        // Loading only disables the button. Its sprite and text stay until another mode is set.
        GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Cleans the input for a new usage
    /// </summary>
    public void CleanInput()
    {
        _refInput.text = string.Empty;
    }

    #endregion
}
