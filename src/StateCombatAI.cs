/*
 * Runs the AI's combat phase. When the phase label animation ends, FieldsCombat resolves the AI
 * field attacking the player field. On the later fade callback, damage is applied lane by lane,
 * cards are checked for the graveyard, both fields are compacted, and an empty side ends the game.
 * Otherwise the turn moves to the AI end-turn state.
 */
using UnityEngine;

public class StateCombatAI : State {
	public override void OnEnter() {
		Debug.Log("***StateCombatAI");

		if (ProjectValues.AllowDebugging) {
			Debug.Log ("Checking Player/AI Graveyard Card Count ::: " + BoardGameObjects.StaticInstance.AICardsInGraveyard + "/" + BoardGameObjects.StaticInstance.PlayerCardsInGraveyard);
		}

		// The callback carries the current state, so the label animation reports back to this
		// state's OnCallback.
		Callback fadeCallback = new Callback (AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
		BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel (EnumBoardPhase.AICombat, fadeCallback);
	}

	public override void OnCallback(EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args = null) {
		switch (callbackNameEnum) {
		  case Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback:
			CommandGameValues.CheckIfAllPlayerCardsAreInGraveyard("***Revisando si todas las cartas del Jugador han entrado al cementerio");
		  break;
		  case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
				// Here the AI field attacks and the player field defends, the reverse of
				// StateCombatPlayer.
				new FieldsCombat (BoardCardPositionLibrary.StaticInstance.aFieldAIInfo, BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo);
		  break;
		  case Callback.EnumStateCallbackFunctions.FadeCallback:
				Info[] fieldAIInfo = BoardCardPositionLibrary.StaticInstance.aFieldAIInfo;
				Info[] fieldPlayerInfo = BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo;

				// Lanes are handled only where an AI card exists, matching FieldsCombat, where the
				// attacker drives each lane. Frozen cards take no damage.
				for (int i = 0; i < fieldAIInfo.Length; i++) {
					if (fieldAIInfo[i]) {
						if(!fieldAIInfo[i].IsFrozen()){
							fieldAIInfo[i].GetComponent<UI_Card>().ApplyCombatDamage();
						}

						if (fieldPlayerInfo [i]) {
							if(!fieldPlayerInfo[i].IsFrozen()){
								// The outer check already ensures the AI card exists, so this
								// reduces to requiring that it is not unblockable. An unblockable
								// attacker went past the player card, so that card takes no
								// damage.
								if ((fieldAIInfo[i] && !fieldAIInfo[i].HasUnblockable) || !fieldAIInfo[i]) { 
									fieldPlayerInfo[i].GetComponent<UI_Card>().ApplyCombatDamage();
								}
							}
						}
					}
				}

				Debug.Log("PLAYER CARDS " + fieldPlayerInfo.Length);
				Debug.Log("AI CARDS " + fieldAIInfo.Length);

				// Graveyard checks run only after every lane's damage has been applied.
				for (int i = 0; i < fieldAIInfo.Length; i++) {
					if(fieldAIInfo[i]){
						fieldAIInfo[i].GetComponent<UI_Card>().CheckIfCardGoToGraveyard();
						if (fieldPlayerInfo[i]) {
							fieldPlayerInfo[i].GetComponent<UI_Card>().CheckIfCardGoToGraveyard();
						}
					}
				}

				// The board is cleaned and repositioned before the end-game checks read it.
				repositionField();

				CommandGameValues.CheckIfAllPlayerCardsAreInGraveyard("***Revisando si todas las cartas del Jugador han entrado al cementerio");
		    // If the check switched to EndGame, stop here so the end-turn transition cannot
		    // replace it. The player's side is checked first.
		    if(AppStateManager.CurrentState == EnumGameState.EndGame) { break; }

				CommandGameValues.CheckIfAllAICardsAreInGraveyard("***Revisando si todas las cartas del Oponente han entrado al cementerio");
		    if(AppStateManager.CurrentState == EnumGameState.EndGame) { break; }

				CommandBoardStateSwitch.GoStateEndTurnAI("*** CAmbio a EndScreen ai viene de StateCombatAI");
			break;	  
			default:
			break;
		}

	}

	/// <summary>
	/// Clears field memory for both sides, then repositions both; clearing must come first.
	/// </summary>
	public void repositionField() {
		debugArrays("before clean memory:: ");

    BoardCardPositionLibrary.StaticInstance.CleanFieldPlayerMemory();
    BoardCardPositionLibrary.StaticInstance.CleanFieldAIMemory();

		debugArrays("after clean memory:: ");

    BoardCardPositionLibrary.StaticInstance.RepositionFieldPlayerAfterBattle();
    BoardCardPositionLibrary.StaticInstance.RepositionFieldAIAfterBattle();

		debugArrays("after reposition:: ");
	}

	private void debugArrays (string message) {
		for (int i = 0; i < 5; i++) {
		}

		for (int i = 0; i < 5; i++) {
		}
	}
}
