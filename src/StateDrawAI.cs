/*
 * Starts the AI's turn. It sets the turn owner, resets per-turn counters, increments the turn
 * number and disables the battle and end-turn controls. With an empty AI deck, it jumps straight
 * to summoning. Otherwise, once the phase label finishes, it draws by triggering the button
 * listener of the first child in the AI deck container.
 */
using UnityEngine;

public class StateDrawAI : State {
	public override void OnEnter() {
		Debug.Log("***StateDrawAI");
		PhaseControlDisplayAndListener.StaticInstance.canBattle = false;
		PhaseControlDisplayAndListener.StaticInstance.canEndTurn = false;
		GameValues.CurrentTurn = EnumTurns.AI;

		GameValues.CardsSummonedInCurrentTurn = 0;
		GameValues.CardsSummonedInCurrentTurnBySpecialAbility = 0;
		GameValues.CardsCombating = 0;
		GameValues.CardsExecAnimation = 0;

    // The turn number rises on both players' draws, so it counts turns from both sides.
    GameValues.CurrentTurnNumber = GameValues.CurrentTurnNumber + 1;

		// With nothing to draw, the AI goes straight to summoning. return stops this state from
		// showing its label after the nested switch.
		if (BoardCardPositionLibrary.StaticInstance.deckContenerAI.childCount == 0) {
			AppStateManager.GoToState(EnumGameState.SummonAI);
			return;
		}
			
		Callback fadeCallback = new Callback (AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
		BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel (EnumBoardPhase.AIDraw, fadeCallback);
		PhaseControlDisplayAndListener.StaticInstance.SetDrawPhaseAI();
	}

	public override void OnCallback(EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args = null) {
		Debug.Log("CALLBACK "+ BoardCardPositionLibrary.StaticInstance.deckContenerAI.GetChild(0));
		switch (callbackNameEnum) {
		  case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
				// The first child of the deck container is treated as the top card.
				BoardCardPositionLibrary.StaticInstance.deckContenerAI.GetChild(0).GetComponent<CardBtnListener>().ListenerBtnCard();
			break;	  
			default:
			break;
		}
	}
}
