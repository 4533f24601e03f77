/*
 * Reacts to clicks on a card. While a targeting ability is active, a click applies that ability's
 * effect to this card and nothing else happens. Otherwise the AppStateManager state decides
 * whether to draw from the deck, open the info panel for a summon or an ability, or do nothing.
 * The five hand slots and the field slots in BoardCardPositionLibrary have used flags and Info
 * arrays, and these are updated with every move. Draws end in movementToHandFinished and summons
 * end in movementToFieldFinished, which picks the next phase or runs the AI's ability and combat
 * checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardBtnListener : MonoBehaviour
{
	[SerializeField]
	private CardMovement cardMovement;
	
	[SerializeField]
	private CardRotation cardRotation;
	
	[SerializeField]
	private Info cardInfo;

	/// <summary>
	/// Counts the hand arrivals reported to this object. Every draw callback names this.gameObject,
	/// so all five arrivals of an opening hand are counted here, on the clicked card.
	/// </summary>
	private int cardsMovementFinish;
    
    private void Start ()
    {
		// Replaces any serialized value with the Info on this same object.
		cardInfo = GetComponent<Info>();
	}
	
	public void ListenerBtnCard ()
    {
		//Comprobar si es en uso targeting
		if( GameValues.CurrentTargetingType != EnumTargetingType.Ninguno )
		{
			// A card that is not targetable ignores the click, but the return below still skips
			// the state-based handling while targeting is active.
			if( cardInfo.IsTargeteable )
			{
				GameValues.CardTargeting.TriggerAbilityAudio();

				switch(GameValues.CurrentTargetingType)
				{
					// Each accepted target adds one to CurrentTargetsSelected. SpreadDamage below
					// compares that count with TargetsTotalAmount. A freeze also queues a state
					// record built from the current turn number, a 2 and the Frozen type.
					case EnumTargetingType.FreezeOneCard:
						cardInfo.IsTargeteable= false;
						cardInfo.GetComponent<UI_Card>().TargetableStateHide() ;
						
						cardInfo.CardStat = Info.Stat.frozen;
						cardInfo.GetComponent<UI_Card>().ShowFrozenState ();
						
						GameValues.CurrentTargetsSelected++;
						
						CardsWithStateSetted stateSettedFreeze = new CardsWithStateSetted(GameValues.CurrentTurnNumber, 2 , EnumCardStateTypes.Frozen, cardInfo, 0);
						GameValues.LCardWithStateSetted.Add(stateSettedFreeze);
					break;

					// Runs the same steps for each clicked card as FreezeOneCard.
					case EnumTargetingType.FreezeTwoCard:
						cardInfo.IsTargeteable= false;
						cardInfo.GetComponent<UI_Card>().TargetableStateHide() ;
						
						cardInfo.CardStat = Info.Stat.frozen;
						cardInfo.GetComponent<UI_Card>().ShowFrozenState ();
						
						GameValues.CurrentTargetsSelected++;
						
						CardsWithStateSetted stateSettedFreezeTwo = new CardsWithStateSetted(GameValues.CurrentTurnNumber, 2 , EnumCardStateTypes.Frozen, cardInfo, 0);
						GameValues.LCardWithStateSetted.Add(stateSettedFreezeTwo);
					break;
					
					// Only player-owned targets move to the field. They go through
					// SpecialSummonCardPlayer, which does not add to CardsSummonedInCurrentTurn.
					case EnumTargetingType.RallyAlly:
						cardInfo.IsTargeteable= false;

						GameValues.CurrentTargetsSelected++;
						
						cardInfo.GetComponent<UI_Card>().TargetableStateHide() ;

						if( cardInfo.Owner == EnumTurns.Player )
						{
							SpecialSummonCardPlayer();
						}
					break;
					
					// The target marker is not hidden here, but setting IsTargeteable to false
					// still blocks a second click on this card.
					case EnumTargetingType.DealDamage:
						GameValues.CurrentTargetsSelected++;
						cardInfo.IsTargeteable = false;

						cardInfo.GetComponent<UI_Card>().DirectDamageStateShow(3);
					break;
					
					// The card stays targetable, so the same card can take several clicks, and
					// each click shows 1 and counts as a target. With TargetsTotalAmount 3,
					// clicking one card three times puts all three on it, and the third click
					// hides its marker.
					case EnumTargetingType.SpreadDamage:
						
						GameValues.CurrentTargetsSelected++;
						cardInfo.GetComponent<UI_Card>().DirectDamageStateShow(1);
						
						if( GameValues.CurrentTargetsSelected == GameValues.TargetsTotalAmount )
						{
							cardInfo.IsTargeteable = false;
							cardInfo.GetComponent<UI_Card>().TargetableStateHide() ;
						}
					break;
					
					case EnumTargetingType.OneTurnBuff:
						cardInfo.IsTargeteable = false;
						cardInfo.GetComponent<UI_Card>().TargetableStateHide() ;
						// The record is built before the buff, so it holds the pre-buff
						// Resistance. For example, 4 is stored, and then the card shows Resistance
						// 7 and its Attack goes up by 2.
						CardsWithStateSetted stateSetted = new CardsWithStateSetted(GameValues.CurrentTurnNumber, 1 , EnumCardStateTypes.Buff, cardInfo, cardInfo.Resistance);
						
						cardInfo.Attack += 2;
						cardInfo.Resistance += 3;						
						cardInfo.GetComponent<UI_Card>().DisplayInfo();
						
						GameValues.CurrentTargetsSelected++;
						GameValues.LCardWithStateSetted.Add(stateSetted);
					break;
					
					// Unlike freeze and buff, immunity queues no state record.
					case EnumTargetingType.InmunityToAlly:
						cardInfo.IsTargeteable = false;
						cardInfo.GetComponent<UI_Card>().TargetableStateHide() ;
						cardInfo.GetComponent<UI_Card>().InmunityStateShow();
						cardInfo.HasInmunity = true;
						
						GameValues.CurrentTargetsSelected++;
					break;

				}
				
			}
			return;
		}

		switch( AppStateManager.CurrentState )
		{
			case EnumGameState.DrawCardPlayer:
				
				// The player draws once per turn. HasBeenDraw blocks later clicks. A nonzero
				// TotalCardsDrawInCurrentTurn blocks clicks while drawn cards are still moving,
				// because movementToHandFinished resets it only after the last arrival.
				if( GameValues.HasBeenDraw )
					return;
				
				if( GameValues.TotalCardsDrawInCurrentTurn > 0 )
					return;
				
				if( cardInfo.CardLocation != Info.Location.Deck )
					return;
				
				if( cardInfo.Owner == EnumTurns.AI )
					return;

				// On the opening turn, clicking any deck card deals the five cards of
				// GameValues.PlayerHand instead of the clicked card.
				if (GameValues.IsFirstTimePlayerOrAITurn)
				{
					drawHandPlayer();
				}
				else
				{
					drawCardPlayer ();
				}

				break;
				
			case EnumGameState.SummonPlayer:
				bool isShow = false;
				
				// A player's hand card opens the summon panel. A field card of either owner opens
				// the ability panel, where AI cards get a disabled button. Both cases play the
				// same button sound.
				if( cardInfo.CardLocation == Info.Location.Hand && cardInfo.Owner == EnumTurns.Player)
				{
					showCardInfoForSummon();	
					isShow = true;
				}
				if( cardInfo.CardLocation == Info.Location.Field )
				{//Acciones de combate
					showCardInfoForAbility();
					isShow = true;
				}

				if(isShow)
				{
					cardInfo.GetComponent<UI_Card>()._summonAudio.clip = SoundLib.UI.ButtonSound(15);
					cardInfo.GetComponent<UI_Card>()._summonAudio.Play();
				}
				break;

			// Unlike the player branch there is no HasBeenDraw check; only the AI's deck cards
			// draw for the AI in this state.
			case EnumGameState.DrawCardAI:

				if( cardInfo.Owner == EnumTurns.Player )
					return;
			
				if( GameValues.TotalCardsDrawInCurrentTurn > 0 )
					return;
				
				if( cardInfo.CardLocation != Info.Location.Deck )
					return;

				if (GameValues.IsFirstTimePlayerOrAITurn)
				{
					drawHandAI();
				}
				else
				{
					drawCardAI();
				}

			break;
				
			case EnumGameState.SummonAI:
				// In this state a click only writes a log line; the AI summon path is the public
				// SummonCardAI.
				Debug.Log("AHORA SE DEBE USAR LA FUNCION SUMMONCARDAI");
			break;
		}
	}
	
	private void showCardInfoForSummon ()
	{
		bool isSummonable = false;
		// A summon is offered while the normal and special summon counts are equal, for example 0
		// and 0 at the start of a turn. Once SummonCardPlayer raises the normal count to 1, the
		// summon is refused.
		if( GameValues.CardsSummonedInCurrentTurn == GameValues.CardsSummonedInCurrentTurnBySpecialAbility )
		{
			isSummonable = true;
		}
		
		// A field already holding five player cards refuses the summon regardless of the counts.
		if( BoardCardPositionLibrary.StaticInstance.NCardsInField( EnumTurns.Player ) >= 5 )
		{
			isSummonable = false;
		}
		
		BoardGameObjects.StaticInstance.InfoDisplay.ShowforSummon( new Callback("SummonCardPlayer", gameObject) , isSummonable , cardInfo );

		if( GameValues.TutorialGuideActivated )
			BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplayFourthGroup();
	}
	
	private void showCardInfoForAbility ()
	{
		// The button is enabled only if the ability can fire, the card is not frozen, the card
		// belongs to the player and at least one channeling point is left.
		bool isActivable = GetComponent<CardAbility>().CanActivateAbility () && !cardInfo.IsFrozen() && cardInfo.Owner != EnumTurns.AI && GameValues.ChannelingPoints > 0;
		
		BoardGameObjects.StaticInstance.InfoDisplay.ShowforAbility( new Callback("ActivateAbilityCallback", gameObject) , isActivable , cardInfo );
	}
	
	private void ActivateAbilityCallback()
	{
		GetComponent<CardAbility>().ActivateAbility();
	}
	
	private void SummonCardPlayer()
	{
		// The normal summon is counted here; the move itself is shared with the special summon
		// path.
		GameValues.CardsSummonedInCurrentTurn++;
		SpecialSummonCardPlayer();
	}
	
	private void SpecialSummonCardPlayer()
	{
		cardInfo.gameObject.GetComponent<UI_Card>().TriggerSummonAudio();

		Callback callback = new Callback("movementToFieldFinished", this.gameObject);

		// After the move starts, the new field slot is marked used and linked to this card. The
		// old hand slot is freed and cleared before orderHandPlayer runs, because that method
		// starts shifting from the first unused hand slot.
		int newPosition = BoardCardPositionLibrary.StaticInstance.NewIndexPositionOnFieldPlayer();

		cardMovement.StartMovement( BoardCardPositionLibrary.StaticInstance.aFieldPlayerPositions[newPosition].position, callback);
		BoardCardPositionLibrary.StaticInstance.aFieldPlayerPositionIsUsed[newPosition] = true;
		BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed[ cardInfo.PositionInHand ] = false;
		BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[newPosition] = cardInfo;
		BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[ cardInfo.PositionInHand ] = null;

		cardInfo.PositionInField = newPosition;
		cardInfo.CardLocation = Info.Location.Field;
		
		orderHandPlayer();
	}

	public void SummonCardAI()
	{
		cardInfo.gameObject.GetComponent<UI_Card>().TriggerSummonAudio();
		// The count is set to 1, not incremented.
		GameValues.CardsSummonedInCurrentTurn = 1;

		// The AI card turns over while it moves. DisplayInfo runs at the rotation's midpoint and
		// movementToFieldFinished runs at its end. The movement is started with a null callback.
		Callback middleCallback = new Callback("DisplayInfo", gameObject.GetComponent<UI_Card>().gameObject);

		Callback callback = new Callback("movementToFieldFinished", this.gameObject);
		gameObject.GetComponent<CardRotation>().StartRotation(middleCallback, callback);

		int newPosition = BoardCardPositionLibrary.StaticInstance.NewIndexPositionOnFieldAI();

		cardMovement.StartMovement(BoardCardPositionLibrary.StaticInstance.aFieldAIPositions[newPosition].position, null);
		BoardCardPositionLibrary.StaticInstance.aFieldAIPositionIsUsed[newPosition] = true;
		BoardCardPositionLibrary.StaticInstance.aHandAIPositionIsUsed[ cardInfo.PositionInHand ] = false;
		BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[newPosition] = cardInfo;
		BoardCardPositionLibrary.StaticInstance.aHandAIInfo[ cardInfo.PositionInHand ] = null;

		cardInfo.PositionInField = newPosition;
		cardInfo.CardLocation = Info.Location.Field;
		
		orderHandAI();
	}
	
	/// <summary>
	/// Returns the first unused player hand slot from 0 to 4, or 5 when all are used, and callers
	/// treat 5 as a full hand. With the flags true, true, false, true, false it returns 2.
	/// </summary>
	private int startRepositionPositionPlayer()
	{	
		int position = 5;
		for(int i =0; i < 5; i ++)
		{
			if( !BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed[i] )
			{
				return i;
			}
		}
		return position;
	}

	/// <summary>
	/// Runs the same search over the AI hand flags.
	/// </summary>
	private int startRepositionPositionAI()
	{	
		int position = 5;
		
		for(int i =0; i < 5; i ++)
		{
			if( !BoardCardPositionLibrary.StaticInstance.aHandAIPositionIsUsed[i] )
			{
				return i;
			}
		}
		return position;
	}

	/// <summary>
	/// Logs each player hand slot's used flag and then its Info, each line prefixed by message.
	/// </summary>
	private void debugArrays(string message)
	{
		for(int i =0; i < 5; i ++)
		{
			Debug.Log(message +"aHandPlayerPositionIsUsed ["+i+"] :::" + BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed[i] );
		}
				
		for(int i =0; i < 5; i ++)
		{
			Debug.Log(message +"aHandPlayerInfo ["+i+"] :::" + BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i] );
		}
	}

	/// <summary>
	/// Closes the gap left by a summoned card. Every occupied slot after the first unused one moves
	/// one place left, both on screen and in PositionInHand and aHandAIInfo. Then the slots from
	/// the hand count upward are cleared. For example, in a full hand with slot 1 summoned, the
	/// cards at 2, 3 and 4 shift to 1, 2 and 3, and if NCardsInHand reports 4, slot 4 is cleared.
	/// </summary>
	private void orderHandAI()
	{
		int oldPosition = startRepositionPositionAI();
		int nCardsInHand = BoardCardPositionLibrary.StaticInstance.NCardsInHand( EnumTurns.AI );

		for(int i = oldPosition +1; i < 5; i++)
		{
			if( BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i] != null )
			{
				BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i].GetComponent<CardMovement>().StartMovement( BoardCardPositionLibrary.StaticInstance.aHandAIPositions[i-1].position, null);
				BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i].PositionInHand = i-1;
				BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i-1] = BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i];
			}
		}

		BoardCardPositionLibrary.StaticInstance.aHandAIPositionIsUsed[ cardInfo.PositionInHand ] = true;
		for(int i = nCardsInHand; i < 5; i ++)
		{
			BoardCardPositionLibrary.StaticInstance.aHandAIPositionIsUsed[i] = false;
			BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i] = null;
		}
	}
	
	/// <summary>
	/// Does the same as orderHandAI, using the player's hand arrays and positions.
	/// </summary>
	private void orderHandPlayer()
	{
		int oldPosition = startRepositionPositionPlayer();
		int nCardsInHand = BoardCardPositionLibrary.StaticInstance.NCardsInHand( EnumTurns.Player );

		for(int i = oldPosition +1; i < 5; i++)
		{
			if( BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i] != null )
			{
				BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i].GetComponent<CardMovement>().StartMovement( BoardCardPositionLibrary.StaticInstance.aHandPlayerPositions[i-1].position, null);
				BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i].PositionInHand = i-1;
				BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i-1] = BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i];
			}
		}

		BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed[ cardInfo.PositionInHand ] = true;
		for(int i = nCardsInHand; i < 5; i ++)
		{
			BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed[i] = false;
			BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i] = null;
		}
	}
	
	/// <summary>
	/// Runs when a summoned card reaches the field. On the AI turn it clears the special summon
	/// flag and, in the SummonAI state, goes on to the AI ability check. On the player's turn 1 it
	/// skips battle and opens the end-turn phase. On later player turns it opens the battle phase,
	/// or its tutorial variant.
	/// </summary>
	public void movementToFieldFinished ()
	{
		Debug.Log("CARTA LLEGO AL FIELD");
		if( GameValues.CurrentTurn == EnumTurns.AI )
		{
			if( GameValues.SpecialSummonAIisActivated )
			{
				GameValues.SpecialSummonAIisActivated = false;
			}
			
			if(AppStateManager.CurrentState == EnumGameState.SummonAI)
			{
				CheckIfActivateAbilityAI();
			}
			return;
		}

		if(GameValues.CurrentTurnNumber == 1)
		{
			PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhasePlayer();
			
			if( GameValues.TutorialGuideActivated )
				BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplaySixthGroup();
		}
		else
		{
			if( GameValues.TutorialGuideActivated)
			{
				BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplayTenGroup();
				PhaseControlDisplayAndListener.StaticInstance.SetBattlePhasePlayerSpecialForTutorial();
			}
			else
			{
				PhaseControlDisplayAndListener.StaticInstance.SetBattlePhasePlayer();
			}
		}		
	}

	/// <summary>
	/// Lets the AI ability logic act on both field lists. If that starts a special summon, this
	/// method stops. movementToFieldFinished then clears the flag and, while the state is still
	/// SummonAI, calls this method again.
	/// </summary>
	public void CheckIfActivateAbilityAI()
	{
		Debug.Log("CHECANDO SI ACTIVA HABILIDADES AI");
		List<Info> cardsAI = BoardCardPositionLibrary.StaticInstance.FieldAICardsList();
		List<Info> cardsPlayer = BoardCardPositionLibrary.StaticInstance.FieldPlayerCardsList();

		BoardGameObjects.StaticInstance.AI.aiLibrary.aiAbility.CardsActiveAbilities( cardsAI, cardsPlayer );

		if(GameValues.SpecialSummonAIisActivated )
		{
			Debug.Log("return special summon");
			return;
		}

		// Combat is considered only when no card animation is running and neither side's life
		// points are 0.
		if(GameValues.CardsExecAnimation == 0 && GameValues.CurrentAILifePoints != 0 && GameValues.CurrentPlayerLifePoints != 0)
		{
			CheckIfCombatAI();
		}
	}
	
	/// <summary>
	/// Returns at once in EndTurnAI. Turn 1 ends the AI turn. In the tutorial, later turns only
	/// show the guide. Otherwise a non-negative ResultOfAllCombats sends the AI to battle, and a
	/// negative one ends its turn.
	/// </summary>
	public void CheckIfCombatAI()
	{
		Debug.Log("CHECANDO SI PELEAR AI");
		
		if( AppStateManager.CurrentState == EnumGameState.EndTurnAI)
			return;
		
		if(GameValues.CurrentTurnNumber == 1)
		{
			PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhaseAI();
			CommandBoardStateSwitch.GoStateEndTurnAI("");
		}
		else
		{
			
			if( GameValues.TutorialGuideActivated )
			{
				BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplayEigthGroup();
				return;
			}

			List<Info> cardsAI 		= BoardCardPositionLibrary.StaticInstance.FieldAICardsList();
			List<Info> cardsPlayer 	= BoardCardPositionLibrary.StaticInstance.FieldPlayerCardsList();

			if( BoardGameObjects.StaticInstance.AI.aiLibrary.aiCombat.ResultOfAllCombats( cardsAI, cardsPlayer ) >= 0 )
			{
				PhaseControlDisplayAndListener.StaticInstance.SetBattlePhaseAI();
				CommandBoardStateSwitch.GoStateCombatAI("");
			}else{
				PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhaseAI();
				CommandBoardStateSwitch.GoStateEndTurnAI("");
			}
		}
	}

	private void drawCardAI()
	{
		// The counter rises before the full-hand return, so the draw phase still ends. With a full
		// hand, movementToHandFinished runs at once with a counter of 1 and a finished count of 1,
		// and the state advances.
		GameValues.TotalCardsDrawInCurrentTurn++;
		
		if(AppStateManager.CurrentState == EnumGameState.DrawCardAI || AppStateManager.CurrentState == EnumGameState.DrawCardPlayer)
		{
			gameObject.GetComponent<UI_Card>().playCardMovementAudio(24);
		}
		
		Callback callback = new Callback("movementToHandFinished", this.gameObject);
		int newPosition = startRepositionPositionAI();
		if( newPosition >= 5 )
		{
			movementToHandFinished();
			return;
		}
		
		cardMovement.StartMovement (BoardCardPositionLibrary.StaticInstance.aHandAIPositions[newPosition].position, callback);
		
		cardInfo.GetComponent<Info>().CardLocation = Info.Location.Hand;
		cardInfo.GetComponent<Info>().PositionInHand = newPosition;
		cardInfo.GetComponent<RectTransform>().SetParent(BoardCardPositionLibrary.StaticInstance.handContenerAI);
		
		BoardCardPositionLibrary.StaticInstance.aHandAIPositionIsUsed[newPosition] = true;

		BoardCardPositionLibrary.StaticInstance.aHandAIInfo[newPosition] = cardInfo;
	}
	
	/// <summary>
	/// Deals the AI's five opening cards from GameValues.AIHand into slots 0 to 4, which raises the
	/// draw counter to 5. This object's count reaches 5 on the last arrival. No rotation is
	/// started, unlike the player's hand.
	/// </summary>
	private void drawHandAI()
	{
		Debug.Log("drawHandAI");
		for( int i = 0; i < 5; i++)
		{
			GameValues.TotalCardsDrawInCurrentTurn++;

			if(AppStateManager.CurrentState == EnumGameState.DrawCardAI || AppStateManager.CurrentState == EnumGameState.DrawCardPlayer)
			{
				gameObject.GetComponent<UI_Card>().playCardMovementAudio(23);
			}
			
			Callback callback = new Callback("movementToHandFinished", this.gameObject);

			GameValues.AIHand[i].GetComponent<CardMovement>().StartMovement( BoardCardPositionLibrary.StaticInstance.aHandAIPositions[i].position ,  callback);
			
			GameValues.AIHand[i].GetComponent<Info>().CardLocation = Info.Location.Hand;
			GameValues.AIHand[i].GetComponent<Info>().PositionInHand = i;
			GameValues.AIHand[i].GetComponent<RectTransform>().SetParent(BoardCardPositionLibrary.StaticInstance.handContenerAI);
			
			BoardCardPositionLibrary.StaticInstance.aHandAIPositionIsUsed[i] = true;
			BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i] = GameValues.AIHand[i].GetComponent<Info>();
		}
	}
	
	private void drawCardPlayer()
	{
		Debug.Log("DRAW CAAARD");
		
		if(AppStateManager.CurrentState == EnumGameState.DrawCardAI || AppStateManager.CurrentState == EnumGameState.DrawCardPlayer)
		{
			gameObject.GetComponent<UI_Card>().playCardMovementAudio(24);
		}
		
		// HasBeenDraw is set before the full-hand check, so a draw that cannot fit still counts as
		// this turn's draw.
		GameValues.HasBeenDraw = true;
		GameValues.TotalCardsDrawInCurrentTurn++;
		
		Callback callback = new Callback("movementToHandFinished", this.gameObject);
		int newPosition = startRepositionPositionPlayer();
		if( newPosition >= 5 )
		{
			movementToHandFinished();
			return;
		}
		Debug.Log("********* newPosition " + newPosition);
		// The card rotates while it moves, with DisplayInfo at the midpoint; only the movement
		// reports to movementToHandFinished.
		Callback callbackRotation = new Callback("DisplayInfo", GetComponent<UI_Card>().gameObject);
		cardMovement.StartMovement (BoardCardPositionLibrary.StaticInstance.aHandPlayerPositions[newPosition].position , callback);
		GetComponent<CardRotation>().StartRotation(callbackRotation, null);
		
		cardInfo.CardLocation = Info.Location.Hand;
		cardInfo.PositionInHand = newPosition;
		gameObject.GetComponent<RectTransform>().SetParent(BoardCardPositionLibrary.StaticInstance.handContenerPlayer);
		
		BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed[newPosition] = true;
		BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[newPosition] = cardInfo;
	}

	/// <summary>
	/// Deals GameValues.PlayerHand into slots 0 to 4 like drawHandAI, and also starts a rotation on
	/// each card with DisplayInfo at its midpoint.
	/// </summary>
	private void drawHandPlayer()
	{	
		GameValues.HasBeenDraw = true;

		for( int i = 0; i < 5; i++)
		{
			if(AppStateManager.CurrentState == EnumGameState.DrawCardAI || AppStateManager.CurrentState == EnumGameState.DrawCardPlayer)
			{
				gameObject.GetComponent<UI_Card>().playCardMovementAudio(23);
			}
			
			GameValues.TotalCardsDrawInCurrentTurn++;
			Callback callbackRotation = new Callback("DisplayInfo", GameValues.PlayerHand[i].GetComponent<UI_Card>().gameObject);
			Callback callback = new Callback("movementToHandFinished", this.gameObject);

			GameValues.PlayerHand[i].GetComponent<CardMovement>().StartMovement( BoardCardPositionLibrary.StaticInstance.aHandPlayerPositions[i].position, callback);
			GameValues.PlayerHand[i].GetComponent<CardRotation>().StartRotation(callbackRotation, null);

			GameValues.PlayerHand[i].GetComponent<Info>().CardLocation = Info.Location.Hand;
			GameValues.PlayerHand[i].GetComponent<Info>().PositionInHand = i;
			GameValues.PlayerHand[i].GetComponent<RectTransform>().SetParent(BoardCardPositionLibrary.StaticInstance.handContenerPlayer);
			
			
			BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed[i] = true;
			BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i] = GameValues.PlayerHand[i].GetComponent<Info>();
			
		}
	}

	/// <summary>
	/// The board state advances only when the count of finished hand moves equals the number drawn
	/// this turn; the draw counter and cardsMovementFinish on this object are then reset.
	/// </summary>
	private void movementToHandFinished()
	{
		if(AppStateManager.CurrentState == EnumGameState.DrawCardAI || AppStateManager.CurrentState == EnumGameState.DrawCardPlayer)
		{
			// The arrival sound plays only while an opening hand is being dealt.
			if (GameValues.IsFirstTimePlayerOrAITurn)
			{
				gameObject.GetComponent<UI_Card>().playCardMovementAudio(24);
			}
		}
		
		cardsMovementFinish++;
		if( cardsMovementFinish == GameValues.TotalCardsDrawInCurrentTurn )
		{
			if(AppStateManager.CurrentState == EnumGameState.DrawCardPlayer)
			{
				CommandBoardStateSwitch.GoStateSummonCardPlayer("Estado cambiado desde CardBtnListener");
			}

			if(AppStateManager.CurrentState == EnumGameState.DrawCardAI)
			{
				CommandBoardStateSwitch.GoStateSummonAI("Estado cambiado desde CardBtnListener");
			}

			// The reset happens whenever the counts match, even outside the two draw states.
			GameValues.TotalCardsDrawInCurrentTurn = 0;
			cardsMovementFinish = 0;
		}
	}
}
