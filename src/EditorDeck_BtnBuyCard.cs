/*
 * Buy button on the selected-card panel. A click buys one more copy of the shown card when its
 * unblock limit and the player's gold allow it. It then refreshes the coin display and the card
 * image and closes the panel. SetToActive and SetToInactive switch interactivity and sprite
 * together.
 */
using System;

using System.Linq;


using UnityEngine;
using UnityEngine.UI;

using DRAVIVIA;

//==========================================================================================================================================
public class EditorDeck_BtnBuyCard : MonoBehaviour
{	
	//[-----------------------------------------------------]
	[SerializeField] private EditorDeck_UICardSelected UICardSelected;

	//[-----------------------------------------------------]
	[SerializeField] private Image			_imgComponent;
	[SerializeField] private Button			_btnComponent;
	
	//Esprites GOT
	[SerializeField] private Sprite			_inactiveButton;
	[SerializeField] private Sprite			_activeButton;
	
	//[-----------------------------------------------------]
	public void OnClick()
	{
		if( !UICardSelected.CardInfo.CanBuyCard() ) { return; }
		PersistentSFX.PlayNotificationSfx( PersistentSFX.SFX.INT_11 );
		// The local Quantity is raised before the loader records the purchase, so CanAddToDeck
		// accepts the card right after buying.
		UICardSelected.CardInfo.Quantity++;
		DeckEditorValues.StaticInstance.CardLoader.BuyCard( UICardSelected.CardInfo.Index );
		// The coin display is refreshed after BuyCard so it reflects whatever the loader changed.
		DeckEditorValues.StaticInstance.UIPlayerCoins.UpdateCoinAmmount();
		UICardSelected.CardInfo.UpdateCardVisuals();
		UICardSelected.Hide();
	}

	//[-----------------------------------------------------]
	public void SetToActive()
	{
		_btnComponent.interactable	= true;
		_imgComponent.sprite		= _activeButton;
	}
	
	//[-----------------------------------------------------]
	public void SetToInactive()
	{
		_btnComponent.interactable	= false;
		_imgComponent.sprite		= _inactiveButton;
	}
}
//==========================================================================================================================================
