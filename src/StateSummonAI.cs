/*
 * Runs the AI's summon step. On entry it checks, in order, whether the AI has no cards in hand or
 * field, whether its field holds exactly five cards, and whether its hand is empty. The first case
 * ends the game. The other two skip summoning and let the AI combat evaluation choose between
 * ending the turn and going to battle. In the full-field case, abilities are activated first.
 * Otherwise the summon phase label is shown with a callback, and when its animation finishes,
 * OnCallback either shows a tutorial group or has the AI pick a hand card and summon it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateSummonAI : State {
	
	public StateSummonAI() { }
	
	public override void OnEnter(){

		Debug.Log("***StateSummonAI");
		
        // The game ends only if EndGame is not already the current state. The panel is shown with
        // true, where the player's summon state passes false.
        if(BoardCardPositionLibrary.StaticInstance.NCardsInHand(EnumTurns.AI) == 0 && BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.AI) == 0 && AppStateManager.CurrentState != EnumGameState.EndGame){
            //End the Game for AI Player
        
            BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(true);
            AppStateManager.GoToState(EnumGameState.EndGame);

            return;
        }

        // With exactly five field cards the AI skips summoning and works only with the two field
        // lists.
        if(BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.AI) == 5){
            //situacion especial

            Debug.Log("CHECANDO SI ACTIVA HABILIDADES AI___SITUACION UNICA");

            //AIAbility
            List<Info> inBasketCardsAI = BoardCardPositionLibrary.StaticInstance.FieldAICardsList();
            List<Info> inBasketCardsPlayer = BoardCardPositionLibrary.StaticInstance.FieldPlayerCardsList();

            // Ability activation runs before the combat evaluation, on the same two field lists.
            BoardGameObjects.StaticInstance.AI.aiLibrary.aiAbility.CardsActiveAbilities(inBasketCardsAI, inBasketCardsPlayer);
                    
                       //AICombat
            Debug.Log("CHECANDO SI PELEAR AI___SITUACION UNICA");

            int combatResult =  BoardGameObjects.StaticInstance.AI.aiLibrary.aiCombat.ResultOfAllCombats(inBasketCardsAI, inBasketCardsPlayer);    
            
            // A negative result ends the turn, while zero or any positive value starts combat. For
            // example, -1 ends the turn and 0 goes to battle. In both branches the phase display
            // is updated before the state switch.
            if(combatResult < 0){
                //end AI turn
                PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhaseAI();
                CommandBoardStateSwitch.GoStateEndTurnAI();
                
            }else{
                PhaseControlDisplayAndListener.StaticInstance.SetBattlePhaseAI();                
                CommandBoardStateSwitch.GoStateCombatAI();
            }
            
            return;
        }

		//if the AI has no cards in its hand then do combat
        if (BoardCardPositionLibrary.StaticInstance.NCardsInHand(EnumTurns.AI) == 0){

             //AICombat
            List<Info> inBasketCardsAI2 = BoardCardPositionLibrary.StaticInstance.FieldAICardsList();
            List<Info> inBasketCardsPlayer2 = BoardCardPositionLibrary.StaticInstance.FieldPlayerCardsList();
                    Debug.Log("CHECANDO SI PELEAR AI___SITUACION UNICA");

            // This makes the same decision as the full-field case, but without activating
            // abilities first.
            int combatResult = BoardGameObjects.StaticInstance.AI.aiLibrary.aiCombat.ResultOfAllCombats(inBasketCardsAI2, inBasketCardsPlayer2);

            if(combatResult < 0){                
                //end AI turn
                PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhaseAI();
                CommandBoardStateSwitch.GoStateEndTurnAI();

            }else{
                PhaseControlDisplayAndListener.StaticInstance.SetBattlePhaseAI();                
                CommandBoardStateSwitch.GoStateCombatAI();
            }
            
            return;

        }
        
        // The callback records the current state so that the end of the label animation is routed
        // back to OnCallback below. Summoning waits until then.
        Callback callback = new Callback(AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
        PhaseControlDisplayAndListener.StaticInstance.SetSummonPhaseAI();
        BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel(EnumBoardPhase.AISummon, callback);
	}

    /// <summary>
    /// Only the phase label callback is handled, and any other callback kind leaves the switch
    /// without effect.
    /// </summary>
    public override void OnCallback (EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args=null){
        switch(callbackNameEnum){
            case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
                if(GameValues.TutorialGuideActivated){
                    BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplaySeventhGroup();
                }else{

                    //AIHand
        	        List<Info> inHandCards = BoardCardPositionLibrary.StaticInstance.HandAICardsList();

                    //AIBoard
        	        List<Info> inBasketCardsAI2 = BoardCardPositionLibrary.StaticInstance.FieldAICardsList();
        	        List<Info> inBasketCardsPlayer2 = BoardCardPositionLibrary.StaticInstance.FieldPlayerCardsList();

                    // AISummon
        	        Info returnInfo = BoardGameObjects.StaticInstance.AI.aiLibrary.aiSummon.SelectCardToSummon (inHandCards, inBasketCardsAI2, inBasketCardsPlayer2);
        	        
                    Debug.Log("LLAMANDO AL SUMONEADOR");
                    
                    returnInfo.gameObject.GetComponent<UI_Card>().TriggerSummonAudio();
                    returnInfo.GetComponent<CardBtnListener> ().SummonCardAI ();
                }
                break;          
        }
    }
	
}
