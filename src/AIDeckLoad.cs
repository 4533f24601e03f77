using UnityEngine;
using System.Collections.Generic;
using ZalnoRex;

public class AIDeckLoad : MonoBehaviour {
	#region DEBUG
	/// <summary>
	/// The label is built from ComProjectValues rather than this class.
	/// </summary>
	private static readonly string CN = OMUtilities.DebugClassNameLabel<ComProjectValues> (4);
	#endregion

	//Este RT Position será de donde nacerán los cards en 0,0,0 PARA UN DECK COMPLETO , independientemente del offset
	[SerializeField]
	private GameObject cardPrefab_Generic;
	[SerializeField]
	private GameObject cardPrefab_4_3;

	[SerializeField]
	private RectTransform rtPosition;
	//Este RT container será el contendor donde vivan, vareará sus posiciones en 1,1,1 todas las cartas
	[SerializeField]
	private RectTransform cardContener;

	private GameObject _cardPrefab;
	//Lista del Deck
	private List<Info> _AIDeck;

	[SerializeField]
	private bool shuffle = true;

	void	Start(){
		if (ProjectValues.AspectRatio== EnumAspectRatios._4_3) {
			_cardPrefab = cardPrefab_4_3;
		}else{
			_cardPrefab = cardPrefab_Generic;
		}

		SetAIDeck(GameValues.CurrentEnemy);
		//Si tenemos configurado que el juego es el concurso, le indicamos a analytics que comienza el intento de juego
		if (GameValues.ContestMode) {
			ZalnoRexs.Contest.LogEnemyAttempt();
		}

        cardContener.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
	}

	/**
	 * 1. Crear la AI Deck a partir de los ID de los enemigos
	 * 2. Mezclar su posiciones, rotación al igual que sus owners
	 */
	void SetAIDeck(GameConstants.EnumEnemies currentEnemy){
		#region DEBUG
		if (ProjectValues.AllowDebugging) {
			Debug.Log (CN + " ...Setting Deck for: "+currentEnemy.ToString());
		}
		#endregion

		//Lista con los ID de las cartas
		List<int> cards_IDs = GameConstants.Enemies[(int)currentEnemy].Deck;
		_AIDeck = new List<Info> ();
		
		//validacion para la rotacion de la carta...ya que me implica hasta el final
		int idInfo = 0;
		for(int i = 0; i < 10; ++i){
			GameObject newCard = Instantiate (_cardPrefab, cardContener.position, rtPosition.rotation) as GameObject;

			//Makes card a child of the CardContainer
			newCard.GetComponent<RectTransform>().SetParent(cardContener);
			newCard.GetComponent<RectTransform>().localScale = Vector3.one;
			
			//Toda la información respecto al tipo de carta
			//Database
			newCard.GetComponent<DB_CardInfo>().InitializeValues (cards_IDs[i], i.ToString());
			DB_CardInfo cardInfo = newCard.GetComponent<DB_CardInfo>();
			CardRotation rotation = newCard.GetComponent<CardRotation>();
			
			CardAbility ability = newCard.GetComponent<CardAbility>();
			ability.AbilityID = cardInfo.Ability;
			
			//Propiedades básicas del Enemigo
			Info info = newCard.GetComponent<Info>();
			info.Owner = EnumTurns.AI;
			info.IdGame = idInfo;
            rotation.enabled = true;
			//Se agrega a la lista
			_AIDeck.Add (info);

			idInfo++;
		}

		//Se mezclan las cartas y acomodan en las posiciones deseadas
		this.shuffleCardConter();
		
		this.setAIHand ();

		//Se indica al manager que la AI Deck está lista
		CommandInitGameValues.SetAIDeck (_AIDeck, this.gameObject);
	}
	
	private void shuffleCardConter(){
		if(shuffle){	
			// Each pass moves one child to a random index from 0 to 8; the last child is never
			// picked, and a moved card can be moved again.
			for (int i = 0; i < cardContener.childCount - 1; i++) {
				cardContener.GetChild(i).SetSiblingIndex(Random.Range(0,9));
			}
		}
	}
	
	private void setAIHand(){

		RectTransform[] handObjects = new RectTransform[5];
		for(int i = 0; i < _AIDeck.Count; ++i){
			// Takes the first five children after the shuffle as the AI hand; any deck over five
			// cards leaves the rest in the container.
			if(i < 5){//i no ha mezclado hasta el momento
				var card = cardContener.GetChild(i);
				handObjects[i] = card.GetComponent<RectTransform>();
			}
		}
		
		//Se comunica al manager en donde están las cartas AI
		CommandInitGameValues.SetAIHandObjects (handObjects, this.gameObject);
	}
}
