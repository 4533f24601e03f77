using UnityEngine;
using UnityEngine.UI;
using DRAVIVIA;
using ZalnoRex;

/**
 * Genera las cartas en base a los valores guardados en la base de datos
 * Almacena la lógica del cambio de pantalla cuando el deck queda listo
 */
public class ContestEditDeck_Manager:MonoBehaviour{
	
	[Header("Contest Controls")]
	[SerializeField]
	private ContestController _refContestController;//Muestra el tiempo que queda del Concurso

	[Header("Card UI Conotrols")]
	[SerializeField]
	private GameObject _refPrefabCard;//Card a instanciar cada bloque
	[SerializeField]
	private RectTransform _refScrollList;
	[SerializeField]
	private ContestEditDeck_UI_Collections _refCollection;
	[SerializeField]
	private ContestEditDeck_UI_CardSelected _uiCardSelected;
	
	[Header("PlayerDeck Controls")]
	[SerializeField]
	private ContestEditDeck_UI_PlayerDeckSlot[] _playerCardSlots;
	[SerializeField]
	private Contest_UI_RemainingPMs _playerRemainingPMs;
	[SerializeField]
	private EditorDeck_WarningPopUp _refWarningPopup;

	//Guarda las cartas en una lista de objetos para administrar que cartas están en el deck o aun no se han unblockeado
	private ContestEditDeck_CardInfo[] _cardList;
	public ContestEditDeck_CardInfo[] CardList { get { return _cardList; } }

	//Guarda en que índice están las cartas en usuario ha desbloqueado
	private int[] _counterUnblocksList;
	public int[] CounterUnblocksList { get { return _counterUnblocksList; } }

	private int[] _counterDeckList;
	public int[] CounterDeckList { get { return _counterDeckList; } }

	private int _cardsInDeck;
	public int CardsInDeck { get { return _cardsInDeck; } }

	[Header("Scroll Scale Multiplier per Resolution")]
	public float ScaleFor16_9  = 1.16f;
	public float ScaleFor4_3   = 0.75f;
	public float ScaleFor5_3   = 1.07f;
	public float ScaleFor128_75= 1.10f;

	private int _lastCollectionUnlocked;

	private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestEditDeck_Manager>();

	void Awake(){
		//La pantalla de Edit de Deck SÓLO tiene el modo Landscape
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.autorotateToPortrait = false;
	}
	
	void Start(){
		// Reads CurrentContestInfo before the null check below, so a missing contest fails here
		// first.
		SetContestTimer();

		//Obtengo todas las cartas en el orden en que fueron agregadas a la base de datos
		var cards = new DaoCard ().dbo_Select_All ();
		_cardList = new ContestEditDeck_CardInfo[cards.Count];
		_counterUnblocksList = new int[cards.Count];
		_counterDeckList = new int[cards.Count];
		
		// Any aspect ratio without its own case keeps a scale of 1.
		var scrollScale = 1F;
		switch (ProjectValues.AspectRatio) {
			case EnumAspectRatios._16_9:
				scrollScale = ScaleFor16_9;
				break;
			case EnumAspectRatios._4_3:
				scrollScale = ScaleFor4_3;
				break;
			case EnumAspectRatios._5_3:
				scrollScale = ScaleFor5_3;
				break;
			case EnumAspectRatios._128_75:
				scrollScale = ScaleFor128_75;
				break;	
		}

		//Se le asigna el multiplicador a la escala del scroll dependiendo de la resolución
		_refScrollList.transform.localScale = new Vector3 (scrollScale, scrollScale, 1F);
		//Se reajusta el SizedDelta para que no cambie también la dimensión del Scroll
		_refScrollList.sizeDelta = new Vector2(_refScrollList.sizeDelta.x, _refScrollList.sizeDelta.y/scrollScale);
		
		if (SessionValues.ContestValues.CurrentContestInfo == null) {
			if (ProjectValues.AllowDebugging) {
				Debug.LogError (CN + "No hay información de concurso.");
			}
			return;
		} else {
			
			_playerRemainingPMs.RefreshUI(SessionValues.ContestValues.CurrentContestInfo.AccumulatedMagicPoints);
		}
		
		//Guardo todos los datos de la carta en el objeto CardInfo
		for(int i = 0; i < cards.Count; ++i){
			GameObject newCard = Instantiate (_refPrefabCard);
			_cardList[i] = newCard.GetComponent<ContestEditDeck_CardInfo> ();
			
			//Robot Database
			cards[i].description = cards[i].description.Replace("\\n", "\n").Replace("\\\"", "\"");
			_cardList[i].SetCard (cards[i]);
			newCard.name = _cardList[i].EditorName;
			
			// Collection ids start at 1 while the block arrays start at 0.
			_refCollection.AddCardToCollection(_cardList[i].Collection.Id - 1, newCard);
			
			//Aquí se asocian los eventos con la información de la carta
			_cardList[i].Index = i;
			_cardList[i].OnCardOpenAction = OpenCardDisplay;
			_cardList[i].CanAddToDeckConditional = CanAddToDeck;
			_cardList[i].AddCardToDeckAction = AddCardToDeck;
			
			newCard.transform.localScale = Vector3.one;
			//Después, carga cantidad de cartas disponibles
			//Server Database
			var cdUnblockInfo = SessionValues.ContestValues.CurrentContestInfo.ContestAdventure.CardLibrary[i];
			//En el deck creator NO HAY DECK, solamente aparecen unblockeadas y desbloqueables
			_cardList[i].Quantity = _counterUnblocksList[i] = cdUnblockInfo.counter_unblocks;
			
			// Rebuilds the saved deck through AddCardToDeck, which never checks the ten-slot
			// limit, so a saved counter_deck summing to more than 10 runs past the slot array.
			for(var j = 0; j < cdUnblockInfo.counter_deck; ++j){
				AddCardToDeck(i);
			}
			
			//Se actualizan los valores visuales de todas las cartas
			_cardList[i].UpdateCardVisuals();
		}

		for (int i = 0; i < _playerCardSlots.Length; i++) {
			_playerCardSlots[i].RemoveCardFromDeckAction = RemoveCardFromDeck;
		}

		_playerRemainingPMs.RefreshUI(SessionValues.ContestValues.CurrentContestInfo.AccumulatedMagicPoints);
	}
	
	public void SetContestTimer(){
		if(_refContestController == null){
			Debug.LogError("No existe referencia a la cuenta regresiva del Concurso");
			return;
		}
		
		_refContestController.SetupContestData(SessionValues.ContestValues.CurrentContestInfo.ContestProfile.end_date, true);
		_refContestController.TimerEnded += OnContestEnd;
	}

	void OnContestEnd ()
	{
		StartCoroutine(ComSessionValues.ComContestValues.EndCurrentContestByTimeEnded(()=>{
            ComSceneSwitch.GoContestScene(null);
        }));
	}
	
	/**
	 * Se provoca tocando alguna carta de la lista
	 */
	void OpenCardDisplay(int index){
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + "Action OnCardOpen: Abriendo Index "+index);
		}
		_uiCardSelected.CardInfo = _cardList [index];
		_uiCardSelected.ShowCardInfo ();
	}
	
	/**
	 * Es llamado cuando se selecciona una carta para agregar al mazo, 
	 * Determina si aún se puede agregar y hacerlo correctamente (Máximo 10 slots)
	 */
	bool CanAddToDeck (bool previousCondition){
		// The deck holds exactly ten cards; ten is also the number of slots RemoveCardFromDeck
		// shifts through.
		return previousCondition && _cardsInDeck < 10;
	}
	
	//Aquí NO se remueven cartas del inventario del player
	void AddCardToDeck(int index){
		// Fills the first empty slot, because slots are kept packed from index 0 up to CardsInDeck
		// - 1.
		_playerCardSlots[CardsInDeck].CardID = _cardList[index].CardID;
		_cardList [index].Quantity--;
		_cardsInDeck++;
		CounterDeckList[index]++;
	}
	
	/**
	 * Se llama al mover o eliminar una carta, para que el resto se mueva a ellos
	 * Asigna el nuevo CardID, lo actualiza de nuevo y deja vacío el ultimo slot
	 */
	void RemoveCardFromDeck (int cardSlot, int cardId){
		_cardsInDeck--;
		CounterDeckList[cardId-1]--;
		_cardList [cardId-1].Quantity++;
		_cardList [cardId-1].UpdateCardVisuals ();
		
		// Shifts every later slot one place to the left; the last occupied slot is then emptied,
		// so the slot order stays packed.
		for(int i = cardSlot; i < 9; ++i){
			if(ProjectValues.AllowDebugging){
				Debug.Log("Moving Slot: "+i);
			}
			_playerCardSlots[i].CardID = _playerCardSlots[i+1].CardID;
		}
		
		_playerCardSlots[CardsInDeck].SetSlotToEmpty();
	}

	public void SaveDeckAndStartBoard(){
		if (CardsInDeck < 10) {
			_refWarningPopup.Show("Tu deck aun no tiene 10 cartas!");
			return;	
		}
		
		// Only the unlocked and in-deck counters are written back; the board scene builds the deck
		// from this library.
		SessionValues.ContestValues.CurrentContestInfo.ContestAdventure.CardLibrary = ContestAdventureClass.GenerateLibraryFromDeckEditor (_counterUnblocksList, _counterDeckList);

		ComSceneSwitch.GoContestGameBoardScene ();
	}
}
