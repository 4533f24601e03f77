/*
 * Builds the deck editor's card collection and tracks the player's deck, unlocked counts and local
 * gold. Awake allocates the 60-entry counters and picks a card prefab for the screen's aspect
 * ratio. Start then instantiates and fills one card per database row and replays the saved deck
 * through AddCardToDeck, so Awake must have run first. BuyCard, AddCardToDeck and
 * RemoveCardFromDeck change only local state and the ten slot bars. SaveValues later copies that
 * state into session values and syncs it, and CheckUnblockedAndExit uses SaveValues before leaving
 * the scene.
 */
using DRAVIVIA;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EditorDeck_LoadAllCards : MonoBehaviour
{
    [Header("Card Prefabs")]
    [SerializeField] private GameObject _deckEditorCardPrefab_128_75;

    [SerializeField] private GameObject _deckEditorCardPrefab_16_10;
    [SerializeField] private GameObject _deckEditorCardPrefab_16_9;
    [SerializeField] private GameObject _deckEditorCardPrefab_4_3;
    [SerializeField] private GameObject _deckEditorCardPrefab_5_3;
    [Header("Scene Variables")]
    [SerializeField] private GameObject _currentCardPrefab;

    /// <summary>
    /// Deck slot bars, filled from index 0 with no gaps; RemoveCardFromDeck and IsDeckFull assume
    /// ten of them.
    /// </summary>
    [SerializeField] private EditorDeck_UIPlayerCardSlot[] _cardSlots;
    [Header("Card Library")]
    [SerializeField] private GameObject[] _collectionList;
    [SerializeField] private EditorDeck_CardInfo[] _cardList;

    private int _playerGold, _cardsInDeck;
    private int[] _counterUnblocksList, _counterDeckList;
    public EditorDeck_CardInfo[] CardList { get { return _cardList; } }
    public int[] CounterDeckList { get { return _counterDeckList; } }
    public int[] CounterUnblocksList { get { return _counterUnblocksList; } }
    public int CardsInDeck { get { return _cardsInDeck; } }
    public int PlayerGold { get { return _playerGold; } }

    private void Awake()
    {
        _counterDeckList = new int[60];
        _counterUnblocksList = new int[60];

        // An aspect ratio not listed here leaves whatever prefab was assigned in the inspector.
        switch (ProjectValues.AspectRatio)
        {
            case EnumAspectRatios._16_10: _currentCardPrefab = _deckEditorCardPrefab_16_10; break;
            case EnumAspectRatios._16_9: _currentCardPrefab = _deckEditorCardPrefab_16_9; break;
            case EnumAspectRatios._4_3: _currentCardPrefab = _deckEditorCardPrefab_4_3; break;
            case EnumAspectRatios._5_3: _currentCardPrefab = _deckEditorCardPrefab_5_3; break;
            case EnumAspectRatios._128_75: _currentCardPrefab = _deckEditorCardPrefab_128_75; break;
        }
    }
    private void Start()
    {
        // Without a profile the local gold stays 0.
        if (SessionValues.CurrentUserInfo.Profile != null) { _playerGold = SessionValues.CurrentUserInfo.Profile.gold; }

        DaoCard DaoCard = new DaoCard();
        List<Card_BE> _cardBeList = DaoCard.dbo_Select_All();

        // Indexes the database list, the session cards and _cardList by the same position, so each
        // needs at least 60 entries.
        for (int i = 0; i < 60; i++)
        {
            GameObject tmpCard = GameObject.Instantiate(_currentCardPrefab);
            _cardList[i] = tmpCard.GetComponent<EditorDeck_CardInfo>();

            // Turns escape sequences stored as text into real characters, e.g. a backslash
            // followed by n becomes a line break and a backslash-quote becomes a plain quote.
            _cardBeList[i].description = _cardBeList[i].description.Replace("\\n", "\n");
            _cardBeList[i].description = _cardBeList[i].description.Replace("\\\"", "\"");

            _cardList[i].SetCard(_cardBeList[i]);

            // Collection ids are 1-based: a card in collection 1 goes under _collectionList[0].
            tmpCard.transform.SetParent(_collectionList[_cardList[i].Collection.Id - 1].transform);
            // Scale is reset after reparenting so the card keeps its prefab size inside the
            // container.
            tmpCard.transform.localScale = Vector3.one;
            tmpCard.name = _cardList[i].EditorName;

            if (SessionValues.CurrentUserInfo.Cards != null)
            {
                _counterUnblocksList[i] = SessionValues.CurrentUserInfo.Cards[i].counter_unblocks;

                _cardList[i].Index = i;
                // Quantity starts at the unlocked count and AddCardToDeck lowers it once per copy
                // in the deck; with 3 unlocked and 2 in the deck it ends at 1.
                _cardList[i].Quantity = SessionValues.CurrentUserInfo.Cards[i].counter_unblocks;

                if (SessionValues.CurrentUserInfo.Cards[i].counter_deck > 0)
                {
                    for (int j = 0; j < SessionValues.CurrentUserInfo.Cards[i].counter_deck; j++)
                    {
                        AddCardToDeck(i);
                    }
                }
            }
            // Visuals are built only after Quantity has its final value.
            _cardList[i].InitializeCardVisuals();
        }
    }
    /// <summary>
    /// Only local gold changes here; the session gold is adjusted in SaveValues. The save button is
    /// turned on by the first change only.
    /// </summary>
    public void BuyCard(int index)
    {
        _playerGold -= _cardList[index].UnblockPrice;
        _counterUnblocksList[index]++;

        if (!DeckEditorValues.StaticInstance.ChangesToDeckDetected)
        {
            DeckEditorValues.StaticInstance.ChangesToDeckDetected = true;
            DeckEditorValues.StaticInstance.SaveButton.SetToActive();
        }
    }
    /// <summary>
    /// Writes into the first free slot, _cardsInDeck, which keeps the slots packed. There is no
    /// capacity check here; IsDeckFull reports the limit.
    /// </summary>
    public void AddCardToDeck(int index)
    {
        _cardSlots[_cardsInDeck].CardID = _cardList[index].CardID;
        _cardSlots[_cardsInDeck].Index = index;

        _cardList[index].Quantity--;

        _cardsInDeck++;
        _counterDeckList[index]++;
    }
    /// <summary>
    /// slot is the bar position and index is the card position in _cardList. Later bars shift left:
    /// with 10 cards, removing slot 3 copies bars 4 through 9 into 3 through 8, the count drops to
    /// 9, and bar 9 is emptied.
    /// </summary>
    public void RemoveCardFromDeck(int slot, int index)
    {
        _cardsInDeck--;
        _counterDeckList[index]--;

        _cardList[index].Quantity++;
        _cardList[index].UpdateCardVisuals();

        for (int i = slot; i < 9; i++)
        {
            Debug.Log("Moving Slot: " + i);
            _cardSlots[i].CardID = _cardSlots[i + 1].CardID;
            _cardSlots[i].Index = _cardSlots[i + 1].Index;
        }
        _cardSlots[_cardsInDeck].SetSlotToEmpty();

        if (!DeckEditorValues.StaticInstance.ChangesToDeckDetected)
        {
            DeckEditorValues.StaticInstance.ChangesToDeckDetected = true;
            DeckEditorValues.StaticInstance.SaveButton.SetToActive();
        }
    }

    /// <summary>
    /// Saves first and leaves only from the sync callback when deck unlocks changed; otherwise
    /// leaves at once.
    /// </summary>
    public void CheckUnblockedAndExit()
    {
        if (DeckEditorValues.StaticInstance.IsUnblockedDeckChanged)
        {
            DeckEditorValues.StaticInstance.CardLoader.SaveValues(() => ComSceneSwitch.GoMenuGameScene());
        }
        else
        {
            ComSceneSwitch.GoMenuGameScene();
        }
    }

    /// <summary>
    /// Guarda el estado del mazo en dos casos, ambos sí se dispara por Sync, pero es en diferente momento.
    /// 1. Si se ha perdido alguna partida. (UnlockDeck)
    /// Hace un 'Sync' para avisarle al server de que las cartas se han desbloqueado y ya no son mostradas como intactas.
    /// 2. Si se quiere guardar los cambios hechos al mazo. (Botón de guardar, Canvas_Footer)
    /// Hace un 'Sync' para actualizar al server la dieta de las cartas que tiene mazo y que dejaron de tenerlo.
    /// </summary>
    public void SaveValues(Action onReturn = null)
    {
        if (DeckEditorValues.StaticInstance.ChangesToDeckDetected)
        {
            // Passes the difference as an increase: a profile with 500 gold and a purchase of 120
            // gives local 380, so the increase is -120.
            ComSessionValues.IncreaseCurrentGold(_playerGold - SessionValues.CurrentUserInfo.Profile.gold);
            ComSessionValues.SetCurrentCardsState(_counterUnblocksList, _counterDeckList);
        }

        // In debug play nothing is synced, the flags stay set and onReturn is not called.
        if (!GameValues.IsPlayingInDebug)
        {
            StartCoroutine(ComSessionValues.OnDeckEdited_Sync(new Action(() =>
            {
                DeckEditorValues.StaticInstance.ChangesToDeckDetected = false;
                DeckEditorValues.StaticInstance.IsUnblockedDeckChanged = false;
                if (onReturn != null) { onReturn(); }
            })));
        }
    }

    public bool IsDeckFull()
    {
        // Ten cards fill every slot bar.
        return _cardsInDeck >= 10;
    }
}
