/*
 * Switches a button between selected and unselected looks by swapping the image sprite and the
 * text colour together; nothing here records which look is current.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottonToogle : MonoBehaviour
{
	[Header("Objects References")]
    [SerializeField] Image _imgComponent;
    [SerializeField] Text _textComponent;

	[Header("Spritea References")]
	[SerializeField] Sprite _selected;
	[SerializeField] Color _selectedColor;
	[SerializeField] Sprite _unselected;
	[SerializeField] Color _unselectedColor;


    public void SetToUnselected()
    {
        _imgComponent.sprite = _unselected;
        _textComponent.color = _unselectedColor;
    }

    public void SetToSelected()
    {
        _imgComponent.sprite = _selected;
        _textComponent.color = _selectedColor;
    }
}
