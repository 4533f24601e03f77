/*
 * One of the deck slots, where CardID 0 means empty. Setting CardID redraws the bar. ClearBar
 * reports this slot's Index and card id to the manager's RemoveCardFromDeck, which shifts the
 * later slots down and empties the last filled one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class ContestEditDeck_UI_PlayerDeckSlot:MonoBehaviour{

	#region DEBUG
	private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestEditDeck_UI_PlayerDeckSlot> ();
	#endregion

	[SerializeField]
	private Button _btnComponent;
	[SerializeField]
	private Image _imgComponent;

	//Índice único de la carta dentro de la lista
	[SerializeField]
	private int Index;

	private int _cardID;

	public Action<int, int> RemoveCardFromDeckAction;
	
	/// <summary>
	/// Overwrites any inspector references with this object's own components.
	/// </summary>
	void Start(){
		_btnComponent = this.gameObject.GetComponent<Button>();
		_imgComponent = this.gameObject.GetComponent<Image>();
	}
	
	public int CardID{
		get{
			return _cardID;
		}
		set{
			_cardID = value;
			UpdateBar ();
		}
	}
	
	public void ClearBar(){
		if (CardID != 0) {
            PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_17);//SFX
        }

		if (ProjectValues.AllowDebugging) {
			Debug.Log(CN + " - Slot: " + Index + " - Removiendo carta con ID: "+CardID);
		}

		// Index must match this slot's position in the manager's slot array, because the shift
		// starts there. The manager also uses the card id minus 1 as the card-list index.
		RemoveCardFromDeckAction (this.Index, this._cardID);
	}

	public void SetSlotToEmpty(){
		_cardID = 0;
		UpdateBar ();
	}
	
	public void UpdateBar(){
		// Id 0 disables the button, so an empty slot cannot be clicked.
		_btnComponent.interactable = !(_cardID == 0);
		_imgComponent.sprite = SpriteLib.Game.GetCardBar(_cardID);
	}
}
