/*
 * Builds the player's deck when the scene starts. It picks the card prefab for the aspect ratio,
 * then instantiates one card per id from CommandInitGameValues.GetPlayerDeck under the card
 * container, marking each card as Player-owned with a running game id. It then shuffles the
 * container's child order, picks the hand and hands both deck and hand to CommandInitGameValues.
 * Start must call createDeck before SetPlayerDeck, because _playerDeck is filled there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerDeckLoad : MonoBehaviour {
	[SerializeField]
	private GameObject _cardPrefabGeneric;
	[SerializeField]
	private GameObject _cardPrefab_4_3;
	[SerializeField]
	private RectTransform _rtPosition;
	[SerializeField]
	private RectTransform _cardContener;
	private GameObject _cardPrefab;
	private List<Info> _playerDeck;
	[SerializeField]
	private bool shuffle = true;

	private void Start () {

		if(DebugLabelDisplay.StaticInstance != null){
			DebugLabelDisplay.StaticInstance.AddDebug("PlayerDeckLoad ___ 3 :::: 2");
		}
		if(ProjectValues.AspectRatio == EnumAspectRatios._4_3){
			_cardPrefab = _cardPrefab_4_3;
		}else{
			_cardPrefab = _cardPrefabGeneric;
		}
		createDeck();
		CommandInitGameValues.SetPlayerDeck(_playerDeck, this.gameObject);
		_cardContener.gameObject.GetComponent<Image>().enabled = false;
	}

	private void createDeck () {
		if(ProjectValues.AllowDebugging){	
			Debug.Log("Setting Deck for: Player ");
		}

		List<int> deckId = CommandInitGameValues.GetPlayerDeck();
		_playerDeck = new List<Info>();

		int idGame = 0;

		// IdGame follows the order of the id list before shuffling, so cards are numbered 0 to
		// n-1.
		for (int i = 0; i < deckId.Count; i++) {
			GameObject card = Instantiate (_cardPrefab, _cardContener.position, _rtPosition.rotation);

			card.GetComponent<RectTransform>().SetParent(_cardContener);
			card.GetComponent<RectTransform>().localScale = Vector3.one;
			card.GetComponent<DB_CardInfo>().InitializeValues(deckId[i], string.Empty + i);

			DB_CardInfo db_card = card.GetComponent<DB_CardInfo>();
			CardRotation cardRotation = card.GetComponent<CardRotation>();
			CardAbility cardAbility = card.GetComponent<CardAbility>();
			// The ability id is copied from the card data, so InitializeValues must run first.
			cardAbility.AbilityID = db_card.Ability;

			Info cardInfo = card.GetComponent<Info>();
			cardInfo.Owner = EnumTurns.Player;
			cardInfo.IdGame = idGame;

			cardRotation.enabled = true;

			_playerDeck.Add(cardInfo);
			idGame = idGame + 1;
		}

		shuffleCardConter();
		setPlayerHand();
	}

	private void shuffleCardConter () {
		if (shuffle) {
			// Each child except the last is moved to a random sibling index from 0 to 8, since the
			// int Range upper bound is exclusive. Only the container order changes; the order of
			// _playerDeck stays as built.
			for (int i = 0; i < _cardContener.childCount - 1; i++) {
				_cardContener.GetChild (i).SetSiblingIndex (UnityEngine.Random.Range (0, 9));
			}	
		}
	}

	private void setPlayerHand () {
		RectTransform[] playerHand = new RectTransform[5];

		// The hand takes the container's children at indices 5 and up in shuffled order. With a
		// 10-card deck, these are the sixth to tenth cards; with fewer cards, the remaining slots
		// stay null.
		for (int i = 0; i < _playerDeck.Count; i++) {
			if (i >= 5) {
				playerHand [i - 5] = _cardContener.GetChild (i).GetComponent<RectTransform> ();
			}
		}
		CommandInitGameValues.SetPlayerHandObjects (playerHand, this.gameObject);
	}
}
