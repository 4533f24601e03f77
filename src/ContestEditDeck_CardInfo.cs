/*
 * Wraps one card record for the contest deck editor, reading its stats and looking up its
 * collection and rarity in the GameConstants tables by the record's indices. The manager sets
 * Index and the three delegates right after SetCard, and the click and add methods here depend on
 * that. Quantity is the number of copies still free to put in the deck.
 */
using DRAVIVIA;
using System;
using UnityEngine;

public class ContestEditDeck_CardInfo:MonoBehaviour{

	//Estadisticas de la carta y la cantidad permitida
	private DRAVIVIA.Card_BE _card;
	public int Quantity;

	public int Index;

	[SerializeField]
	private ContestEditDeck_UI_Card _uiCard;

	public Action<int> OnCardOpenAction, AddCardToDeckAction;
	public Func<bool, bool> CanAddToDeckConditional;

	public int CardID{
		get{
			return _card.id;
		}
	}

	public int Attack{
		get{
			return _card.attack_points;
		}
	}

	public int Defense{
		get{
			return _card.defense_points;
		}
	}

	public bool HasAbility{
		get{
			return _card.id_ability != 0;//0 es el valor de la habilidad "cero"
		}
	}

	public string Description{
		get{
			return _card.description;
		}
	}

	public GameConstants.sCollection Collection{
		get{
			return GameConstants.Collections[_card.collection];
		}
	}

	public GameConstants.sRarity Rarity{
		get{
			return GameConstants.Rarities[_card.rarity];
		}
	}

	public int MaxUnblocks{
		get{
			return Rarity.MaxUnblocks;
		}
	}

	public int UnblockPrice{
		get{
			return Rarity.Price;
		}
	}

	public string EditorName{
		get{
			return this.CardID+" - "+_card.name;
		}
	}

	/// <summary>
	/// Every property reads _card, so SetCard must run before any of them.
	/// </summary>
	public void SetCard(DRAVIVIA.Card_BE card){
		_card = card;
	}

	public void AddCardToDeck(){
		if(CanAddToDeck()){
			// AddCardToDeckAction and CanAddToDeckConditional must both be assigned. Visuals are
			// not refreshed here, so the caller runs UpdateCardVisuals afterwards.
			AddCardToDeckAction(Index);
		}
	}

	public void UpdateCardVisuals(){
		_uiCard.UpdateCardImage(_card.id, _card.attack_points, _card.defense_points, Quantity);
	}

	public bool CanAddToDeck(){
		// Only the "a copy is left" test is made here; the manager's conditional adds the
		// deck-size limit. For example, Quantity 2 with 10 cards already in the deck gives false.
		return CanAddToDeckConditional (Quantity > 0);
	}

	public void OpenCardInfo(){
		PersistentSFX.PlayButtonSfx (PersistentSFX.SFX.INT_15);//SFX
		if(ProjectValues.AllowDebugging){
			Debug.Log("Has clickeado en la carta: "+this.gameObject.name);
		}
		if(OnCardOpenAction != null){
			OnCardOpenAction(Index);
		}
	}
}
