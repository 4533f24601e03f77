/*
 * Wraps one card record in the deck editor with the number of copies owned and its position in the
 * loader's lists. It exposes the card's stats plus the unblock limit and price taken from its
 * rarity. Clicking it makes it the selected card in the shared panel. The add and buy buttons then
 * ask CanAddToDeck and CanBuyCard.
 */
using UnityEngine;

using DRAVIVIA;

//==========================================================================================================================================
public class EditorDeck_CardInfo : MonoBehaviour
{
	//[-----------------------------------------------------]
	Card_BE		_card;

	public int		Quantity;
	/// <summary>
	/// Position of this card in the loader's lists, such as CounterUnblocksList, and the key passed
	/// to AddCardToDeck and BuyCard.
	/// </summary>
	public int		Index;
	
	//[-----------------------------------------------------]
	[SerializeField] private EditorDeck_UI_Card _uiCard;

	//[-----------------------------------------------------]
	public int					CardID				{ get { return _card.id; } }
	
	public int 					Attack 				{ get { return _card.attack_points; } }
	public int 					Defense				{ get { return _card.defense_points; } }

	public bool 				HasAbility			{ get { return _card.id_ability == 0 ? false : true; } }
	
	public string 				Description			{ get { return _card.description; } }

	/// <summary>
	/// The record's collection and rarity values are used as indexes into the GameConstants tables.
	/// </summary>
	public GameConstants.sCollection 	Collection			{ get { return GameConstants.Collections[ _card.collection ]; } }
	public GameConstants.sRarity		Rarity				{ get { return GameConstants.Rarities[ _card.rarity ]; } }
	public int							MaxUnblocks			{ get { return Rarity.MaxUnblocks; } }
	public int							UnblockPrice		{ get { return Rarity.Price; } }

	public string				EditorName			{ get { return CardID + " - " + _card.name; } }

	//[-----------------------------------------------------]
	public void SetCard( Card_BE card )
	{
		_card = card;
	}

	//[-----------------------------------------------------]
	public void InitializeCardVisuals()
	{
		_uiCard.SetCardImage();
		_uiCard.SetCardStats();
	}

	/// <summary>
	/// Only the image is refreshed, because adding or buying does not change attack or defense.
	/// </summary>
	public void UpdateCardVisuals()
	{
		_uiCard.SetCardImage();
	}

	//[-----------------------------------------------------]
	public bool CanAddToDeck()
	{
		return Quantity > 0 && !DeckEditorValues.StaticInstance.CardLoader.IsDeckFull();
	}

	//[-----------------------------------------------------]
	public bool CanBuyCard()
	{
		// Buying needs fewer unblocks than the rarity's MaxUnblocks and at least the price in
		// gold; for example, with MaxUnblocks 3 and 3 already unblocked, the purchase is refused
		// whatever the gold.
		return DeckEditorValues.StaticInstance.CardLoader.CounterUnblocksList[Index] < MaxUnblocks && DeckEditorValues.StaticInstance.CardLoader.PlayerGold >= UnblockPrice;
	}

	public string GetCardPrice()
	{
		// Concatenating with an empty string turns the number into its text form.
		return string.Empty + UnblockPrice;
	}

	public string GetCardAttack()
	{
		return string.Empty + Attack;
	}

	public string GetCardDefense()
	{
		return string.Empty + Defense;
	}
	
	//[-----------------------------------------------------]
	public void OpenCardInfo()
	{
		PersistentSFX.PlayButtonSfx( PersistentSFX.SFX.INT_15 );
		if( ProjectValues.AllowDebugging )
			Debug.Log( "Has clickeado en la carta: " + gameObject.name );
		DeckEditorValues.StaticInstance.UICardSelected.CardInfo = this;
		DeckEditorValues.StaticInstance.UICardSelected.ShowCardInfo();
	}
}
//==========================================================================================================================================
