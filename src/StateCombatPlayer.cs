/*
 * Runs the player's combat phase, mirroring the AI version with the player field attacking. After
 * the fade, damage is applied per lane, graveyard checks run, and the fields are compacted. An
 * empty side ends the game; otherwise the turn passes to the player's end turn. The tutorial
 * changes two steps: a graveyard event shows the eleventh guide group, and the turn does not
 * advance on its own.
 */
using UnityEngine;

public class StateCombatPlayer : State {
	public override void OnEnter() {
		Debug.Log("***StateCombatPlayer");

		// Tagged with the current state, so the label's completion returns to this state's
		// OnCallback.
		Callback fadeCallback = new Callback (AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
		BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel (EnumBoardPhase.PlayerCombat, fadeCallback);
	}

	public override void OnCallback (EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args = null) {
		switch (callbackNameEnum) {
			case Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback:
				CommandGameValues.CheckIfAllAICardsAreInGraveyard("***Revisando si todas las cartas del Oponente han entrado al cementerio");

				if (GameValues.TutorialGuideActivated) {
					Debug.Log ("Going to Eleventh group.");
					BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplayElevenGroup ();	
				}
			break;
			case Callback.EnumStateCallbackFunctions.FadeCallback:
				Debug.Log("ANIMACION TERMINADA");

				Info[] fieldAIInfo = BoardCardPositionLibrary.StaticInstance.aFieldAIInfo;
				Info[] fieldPlayerInfo = BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo;

				// Lanes run only where a player card exists, since the player is the attacker
				// here.
				for (int i = 0; i < fieldPlayerInfo.Length; i++) {
					if (fieldPlayerInfo [i]) {
						if(!fieldPlayerInfo[i].IsFrozen()){
							fieldPlayerInfo[i].GetComponent<UI_Card>().ApplyCombatDamage();
						}

						if (fieldAIInfo[i]) {
							if(!fieldAIInfo[i].IsFrozen()){
								// The outer check guarantees the player card, so this means it is
								// not unblockable. An unblockable attacker leaves the AI card
								// undamaged.
								if ((fieldPlayerInfo[i] && !fieldPlayerInfo[i].HasUnblockable) || !fieldPlayerInfo[i]) { 
									fieldAIInfo[i].GetComponent<UI_Card>().ApplyCombatDamage();
								}
							}
						}
					}
				}

				Debug.Log("PLAYER CARDS " + fieldPlayerInfo.Length);
				Debug.Log("AI CARDS " + fieldAIInfo.Length);

				// All damage is applied before any card is checked for the graveyard.
				for (int i = 0; i < fieldPlayerInfo.Length; i++) {
					if (fieldPlayerInfo [i]) {
						fieldPlayerInfo [i].GetComponent<UI_Card> ().CheckIfCardGoToGraveyard ();
						if (fieldAIInfo[i]) {
							fieldAIInfo[i].GetComponent<UI_Card>().CheckIfCardGoToGraveyard();
						}
					}
				}

				repositionField();

				// The AI side is checked first, and each check stops the method if it moved the
				// game to EndGame.
				CommandGameValues.CheckIfAllAICardsAreInGraveyard("***Revisando si todas las cartas del Oponente han entrado al cementerio");
		    if(AppStateManager.CurrentState == EnumGameState.EndGame) { break; }

				CommandGameValues.CheckIfAllPlayerCardsAreInGraveyard("***Revisando si todas las cartas del Jugador han entrado al cementerio");
		    		if(AppStateManager.CurrentState == EnumGameState.EndGame) { break; }

				// With the tutorial active, this state does not switch to end turn.
				if (!GameValues.TutorialGuideActivated) {
					CommandBoardStateSwitch.GoStateEndTurnPlayer("*** CAmbio a EndScreen Player viene de StateCombatPlayer");
				}
			break;
			case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
				// Combat starts only after the phase label animation finishes.
				new FieldsCombat (BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo, BoardCardPositionLibrary.StaticInstance.aFieldAIInfo);
			break;
			default:
			break;
		}
	}
	/// <summary>
	/// Clears both fields' memory before repositioning them.
	/// </summary>
	public void repositionField() {
    BoardCardPositionLibrary.StaticInstance.CleanFieldPlayerMemory();
    BoardCardPositionLibrary.StaticInstance.CleanFieldAIMemory();

    BoardCardPositionLibrary.StaticInstance.RepositionFieldPlayerAfterBattle();
    BoardCardPositionLibrary.StaticInstance.RepositionFieldAIAfterBattle();
	}

	/// <summary>
	/// Logs the first five AI slot flags and Info entries.
	/// </summary>
	private void debugArrays () {
		for (int i = 0; i < 5; i++) {
			Debug.Log("aFieldAIPositionIsUsed ["+ i +"] :::" + BoardCardPositionLibrary.StaticInstance.aFieldAIPositionIsUsed [i]);
		}

		for (int i = 0; i < 5; i++) {
			Debug.Log("aFieldAIInfo["+ i + "] :::" + BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [i]);
		}
	}
}
