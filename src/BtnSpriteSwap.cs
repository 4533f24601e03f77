/*
 * Gives a button a pressed and a non-pressed look by setting one Image sprite and one Text colour
 * together; it keeps no state, so the last method called decides the look.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class BtnSpriteSwap : MonoBehaviour {

	[Header("Components")]
	[SerializeField] Image _imgComponent;
	[SerializeField] Text _txtComponent;

	[Header("Sprite Swaps")]
	[SerializeField] Sprite _sprPressed;
	[SerializeField] Sprite _sprNonPressed;

	[SerializeField] Color _txtColorPressed;
	[SerializeField] Color _txtColorNonPressed;

	public void SwapToPressed()
	{
		_imgComponent.sprite = _sprPressed;
		_txtComponent.color = _txtColorPressed;
	}

	public void SwapToNonPressed()
	{
		_imgComponent.sprite = _sprNonPressed;
		_txtComponent.color = _txtColorNonPressed;
	}
}
