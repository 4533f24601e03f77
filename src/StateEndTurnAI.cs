/*
 * Closes the AI's turn. On entry, AI field cards lose unblockable and AI-owned frozen cards thaw,
 * and then the end-turn label is shown. When the label finishes, unblockable is cleared across all
 * five AI slots and abilities are cleaned up. The draw flag is reset, and the player's draw starts
 * unless either life total is zero. A graveyard event in this phase ends the game if the AI has no
 * cards in hand or field.
 */
using UnityEngine;

public class StateEndTurnAI : State {
	public override void OnEnter() {
		Debug.Log("***StateEndTurnAI");

		if (BoardCardPositionLibrary.StaticInstance.aFieldAIInfo != null) {
			Info[] aAIFieldInfo = BoardCardPositionLibrary.StaticInstance.aFieldAIInfo;
			// The loop covers only the first NCardsInField slots, so it relies on occupied slots
			// being contiguous from index 0.
			for (int i = 0; i < BoardCardPositionLibrary.StaticInstance.NCardsInField (EnumTurns.AI); i++) {
				if (aAIFieldInfo [i].HasUnblockable) {
					aAIFieldInfo[i].gameObject.GetComponent<UI_Card>().UnblockableStateHide();
					aAIFieldInfo [i].HasUnblockable = false;
				}

				// A frozen state is cleared only on its owner's own end turn, so it lasts through
				// the AI's turn.
				if (aAIFieldInfo [i].IsFrozen() && aAIFieldInfo[i].Owner == EnumTurns.AI && GameValues.CurrentTurn == EnumTurns.AI) {
					aAIFieldInfo[i].gameObject.GetComponent<UI_Card>().HideFrozenState();
					aAIFieldInfo [i].CardStat = Info.Stat.none;
				}
			}
		}

		Callback fadeCallback = new Callback (AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
		PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhaseAI ();
		BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel (EnumBoardPhase.AIEndTurn, fadeCallback);
	}

	public override void OnCallback(EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args = null) {
		switch (callbackNameEnum) {
		  case Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback:
				// The EndGame check keeps several graveyard events from showing the panel and
				// switching state more than once.
				if (BoardCardPositionLibrary.StaticInstance.NCardsInHand (EnumTurns.AI) == 0 && BoardCardPositionLibrary.StaticInstance.NCardsInField (EnumTurns.AI) == 0 && AppStateManager.CurrentState != EnumGameState.EndGame){
					BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show (true);
					AppStateManager.GoToState(EnumGameState.EndGame);
				}
			break;
		  case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
				deActivateAbilities();
				GameValues.HasBeenDraw = false;
				// A life total of zero on either side stops the turn cycle in this state.
				if(GameValues.CurrentAILifePoints != 0 && GameValues.CurrentPlayerLifePoints != 0){
					CommandBoardStateSwitch.GoStateDrawCardPlayer("*** CAmbio a StateDrawCardAI viene de StateEndTurnPlayer");
				}
			break;	  
			default:
			break;
		}
	}

	private void deActivateAbilities () {
		// Checks all five slots directly rather than the field count used in OnEnter.
		for(int i = 0; i < 5; i++){
			if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i]){
				BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [i].HasUnblockable = false;	
			}
		}
		GameValues.CheckAbilitiesAndRemove ();
	}
}
