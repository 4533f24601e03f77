/*
 * Detail panel for the card the manager puts in CardInfo. ShowCardInfo fills in the panel and
 * shows it, AddSelectedCardToDeck adds a copy through the card's delegates, and Hide clears the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestEditDeck_UI_CardSelected:MonoBehaviour{
	public ContestEditDeck_CardInfo CardInfo;
	
	[SerializeField]
	private Image
		_imgCard;

	[SerializeField]
	private Text
		_txtAttack,
		_txtDefense,
		_txtDescription;

	[SerializeField]
	private UI_CardDescriptionTextDisplay _descriptionDisplay;
	
	[SerializeField]
	private ContestEditDeck_UI_BtnAddToDeck _btnAddToDeck;
	
	public void ShowCardInfo(){
		_imgCard.sprite = SpriteLib.Game.GetCardOpen(CardInfo.CardID);
		_txtAttack.text = string.Empty + CardInfo.Attack;
		_txtDefense.text = string.Empty + CardInfo.Defense;
		_txtDescription.text = CardInfo.Description;
		if (CardInfo.HasAbility) {
			_descriptionDisplay.SetupAbility ();
		} else {
			_descriptionDisplay.SetupNoAbility ();
		}

		// The button state is taken once when the panel opens, from Quantity and the deck size at
		// that moment.
		if(CardInfo.CanAddToDeck()){
			_btnAddToDeck.SetToActive ();
		}else{
			_btnAddToDeck.SetToInactive ();
		}
		
		this.gameObject.SetActive(true);
	}
	
	public void AddSelectedCardToDeck(){
		// Checked again on the click instead of relying on the button state.
		if(!CardInfo.CanAddToDeck())
			return;
		
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_15);//SFX

        CardInfo.AddCardToDeck ();
		CardInfo.UpdateCardVisuals ();
		Hide ();
	}
	
	public void Hide(){
		// CardInfo is cleared, so it must be assigned again before the next ShowCardInfo.
		CardInfo = null;
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_16);//SFX
        gameObject.SetActive(false);
	}
}
