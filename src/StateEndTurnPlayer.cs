/*
 * Closes the player's turn, mirroring the AI version. On entry, player field cards lose
 * unblockable and player-owned frozen cards thaw, and the end-turn label is shown. When the label
 * finishes, unblockable is cleared on all five player slots, abilities are cleaned up and the draw
 * flag is reset. The AI's draw starts unless either life total is zero. A graveyard event ends the
 * game when the player has no cards in hand or field.
 */
using UnityEngine;

public class StateEndTurnPlayer : State {
	public override void OnEnter() {
		Debug.Log("***StateEndTurnPlayer");

		if (BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo != null) {
			Info[] aPlayerFieldInfo = BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo;
			// Bounded by the field count, so occupied slots must be packed from index 0.
			for (int i = 0; i < BoardCardPositionLibrary.StaticInstance.NCardsInField (EnumTurns.Player); i++) {
				if (aPlayerFieldInfo [i].HasUnblockable) {
					aPlayerFieldInfo[i].gameObject.GetComponent<UI_Card>().UnblockableStateHide();
					aPlayerFieldInfo [i].HasUnblockable = false;
				}

				// Thawing happens only for player-owned cards during the player's turn, so a
				// freeze lasts until its owner's end turn.
				if (aPlayerFieldInfo [i].IsFrozen() && aPlayerFieldInfo[i].Owner == EnumTurns.Player && GameValues.CurrentTurn == EnumTurns.Player) {
					aPlayerFieldInfo[i].gameObject.GetComponent<UI_Card>().HideFrozenState();
					aPlayerFieldInfo [i].CardStat = Info.Stat.none;
				}
			}
		}

		Callback fadeCallback = new Callback (AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
		PhaseControlDisplayAndListener.StaticInstance.SetEndTurnPhasePlayer ();
		BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel (EnumBoardPhase.PlayerEndTurn, fadeCallback);
	}

	public override void OnCallback(EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args = null) {
		switch (callbackNameEnum) {
		  case Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback:
				// The EndGame guard makes the panel show once, even if several cards reach the
				// graveyard.
				if (BoardCardPositionLibrary.StaticInstance.NCardsInHand (EnumTurns.Player) == 0 && BoardCardPositionLibrary.StaticInstance.NCardsInField (EnumTurns.Player) == 0 && AppStateManager.CurrentState != EnumGameState.EndGame){
					BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show (false);
					AppStateManager.GoToState(EnumGameState.EndGame);
				}
			break;
		  case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
				deActivateAbilities();
				GameValues.HasBeenDraw = false;
				// If either life total is zero, no next turn starts.
				if(GameValues.CurrentAILifePoints != 0 && GameValues.CurrentPlayerLifePoints != 0){
					CommandBoardStateSwitch.GoStateDrawCardAI("*** CAmbio a StateDrawCardAI viene de StateEndTurnAI");
				}
			break;	  
			default:
			break;
		}
	}

	private void deActivateAbilities () {
		// Checks every one of the five slots, empty ones included, instead of relying on the field
		// count.
		for(int i = 0; i < 5; i++){
			if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i]){
				BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [i].HasUnblockable = false;	
			}
		}
		GameValues.CheckAbilitiesAndRemove ();
	}
}
