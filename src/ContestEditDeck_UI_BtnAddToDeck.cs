/*
 * Switches the add-to-deck button between a clickable and a greyed state, changing the sprite
 * together with the interactable flag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class ContestEditDeck_UI_BtnAddToDeck:MonoBehaviour{
	[SerializeField]
	private Image _imgComponent;
	[SerializeField]
	private Button _btnComponent;
	[SerializeField]
	private Sprite _inactiveButton;
	[SerializeField]
	private Sprite _activeButton;
	
	/// <summary>
	/// Empty inspector slots fall back to this object's own components, which RequireComponent
	/// guarantees exist.
	/// </summary>
	void Start(){
		if(_imgComponent == null){
			_imgComponent = this.gameObject.GetComponent<Image>();			
		}
		
		if(_btnComponent == null){
			_btnComponent = this.gameObject.GetComponent<Button>();
		}
	}
	
	public void SetToActive(){		
		_btnComponent.interactable = true;
		_imgComponent.sprite = _activeButton;
	}
	
	public void SetToInactive(){
		_btnComponent.interactable = false;
		_imgComponent.sprite = _inactiveButton;
	}
	
}
