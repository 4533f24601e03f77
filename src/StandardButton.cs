using UnityEngine;
using UnityEngine.UI;

//Script que controla el componente Standard Button en Unity
class StandardButton : MonoBehaviour
{
	//Referencias a Standard Button
	[SerializeField]
	private Button _refButton;
	[SerializeField]
	private Text _refText;

	/// <summary>
	/// Sets the default dim level of 128 out of 255, about half opacity.
	/// </summary>
	public StandardButton() {
		InteractableAlpha = 128;
	}		

	//InteractableAlpha => Nivel del "transparencia" para el color del texto del Text cuando se deshabilitada el Standard Button
	public int InteractableAlpha
	{
		get; set;
	}

	//Interactable => Habilina y Deshabilita el Standard Button
	public bool Interactable
	{
		get { return _refButton.interactable; }
		// The text alpha is changed before the button state. Enabled text is fully opaque;
		// disabled text uses InteractableAlpha/255, e.g. 128 gives about 0.5. Values above 255 are
		// not clamped here.
		set
		{
			//Cambiar el nivel de transparencia del color del Text (Solo si se deshabilita el Standard Button)
			_refText.color = new Color (_refText.color.r, _refText.color.g, _refText.color.b, value? 1f : InteractableAlpha / 255f);
			//Cambiar el estado interactivo del Standard Button
			_refButton.interactable = value;
		}
	}

}
