/*
 * Starts the player's turn. It sets the turn owner, resets per-turn counters, increments the turn
 * number and disables battle and end-turn. With an empty deck, it moves straight to summoning.
 * Otherwise it enables the draw phase and shows the phase label, and when that label ends, the
 * tutorial shows its guide group. Here the draw itself is left to the player's input, unlike the
 * AI draw.
 */
using UnityEngine;

public class StateDrawPlayer : State {
	public override void OnEnter() {
		GameValues.CurrentTurn = EnumTurns.Player;

		GameValues.CardsSummonedInCurrentTurn = 0;
		GameValues.CardsSummonedInCurrentTurnBySpecialAbility = 0;
		Debug.Log("***StateDrawPlayer");
    GameValues.CurrentTurnNumber = GameValues.CurrentTurnNumber + 1;
		GameValues.CardsCombating = 0;
		GameValues.CardsExecAnimation = 0;

		PhaseControlDisplayAndListener.StaticInstance.canBattle = false;
		PhaseControlDisplayAndListener.StaticInstance.canEndTurn = false;

		// An empty deck skips the draw. return keeps the nested switch from being followed by this
		// state's label.
		if (BoardCardPositionLibrary.StaticInstance.deckContenerPlayer.childCount == 0) {
			AppStateManager.GoToState(EnumGameState.SummonPlayer);
			return;
		}

		PhaseControlDisplayAndListener.StaticInstance.SetDrawPhasePlayer();

		Callback fadeCallback = new Callback (AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
		BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel (EnumBoardPhase.PlayerDraw, fadeCallback);
	}

	public override void OnCallback (EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args = null) {
		switch (callbackNameEnum) {
		  case Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback:
			break;
		  case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
				// With the tutorial on, turn number 1 shows the second guide group and every later
				// draw shows the ninth group.
				if (GameValues.TutorialGuideActivated) {
					if (GameValues.CurrentTurnNumber == 1) {
						BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplaySecondGroup ();	
					} else {
						BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplayNinethGroup ();	
					}
				}
			break;
			case Callback.EnumStateCallbackFunctions.FadeCallback:
			break;		
			default:
			break;
		}
	}
	public override void Update() { }
	public override void OnExit() { }
}
