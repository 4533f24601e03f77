/*
 * Add-to-deck button on the selected-card panel. A click adds the shown card to the deck when
 * allowed, refreshes that card's image and closes the panel. SetToActive and SetToInactive switch
 * the button's interactivity and sprite together.
 */
using System;

using System.Linq;


using UnityEngine;
using UnityEngine.UI;

using DRAVIVIA;

//==========================================================================================================================================
public class EditorDeck_BtnAddToDeck : MonoBehaviour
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
		// CanAddToDeck needs at least one owned copy and a deck that is not full, so a click on a
		// button left active does nothing otherwise.
		if( !UICardSelected.CardInfo.CanAddToDeck() ) { return; }
		PersistentSFX.PlayButtonSfx( PersistentSFX.SFX.INT_15 );
		// Index is the card's position in the loader's lists, which is how the loader identifies
		// the card.
		DeckEditorValues.StaticInstance.CardLoader.AddCardToDeck( UICardSelected.CardInfo.Index );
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
