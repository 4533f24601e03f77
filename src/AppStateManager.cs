/*
 * Runs the board game's turn flow as one static state machine. GoToState calls OnExit on the
 * active State, maps the requested EnumGameState to a State subclass by type name, builds it by
 * reflection, stores it and calls OnEnter. Update passes each frame to the active state. Every
 * phase switches through this single shared slot.
 */
using UnityEngine;
using System;

public class AppStateManager {
	public static State state;
	private static EnumGameState currentState;
	private static BoardGameObjects gameGameObjects;

	public static	EnumGameState CurrentState {
		get {
			return currentState;
		}
	}

	public static void GoToState (EnumGameState gameState) {
		if(state != null) {
			state.OnExit();
		}
		string StateToCreate = string.Empty;

		switch(gameState){
			case EnumGameState.None:
			break;
			case EnumGameState.Start:				
				StateToCreate = nameof(StateStart);
			break;
			case EnumGameState.DrawCardPlayer:
				StateToCreate = nameof(StateDrawPlayer);
			break;
			case EnumGameState.SummonPlayer:
				StateToCreate = nameof(StateSummonPlayer);
			break;
			case EnumGameState.CombatPlayer:
				StateToCreate = nameof(StateCombatPlayer);
			break;
			case EnumGameState.EndTurnPlayer:
				StateToCreate = nameof(StateEndTurnPlayer);
			break;
			case EnumGameState.DrawCardAI:
				StateToCreate = nameof(StateDrawAI);
			break;
			case EnumGameState.SummonAI:
				StateToCreate = nameof(StateSummonAI);
			break;
			case EnumGameState.CombatAI:
				StateToCreate = nameof(StateCombatAI);
			break;
			case EnumGameState.EndTurnAI:
				StateToCreate = nameof(StateEndTurnAI);
			break;
			case EnumGameState.EndGame:
				StateToCreate = nameof(StateEndGame);
			break;
			default:
			break;
		}
		state = (State)Activator.CreateInstance(Type.GetType(StateToCreate));
		// currentState is set before OnEnter, so a state that builds a Callback from CurrentState
		// in OnEnter tags it with itself. An OnEnter that calls GoToState again replaces the state
		// while this call is still running.
		currentState = gameState;
		state.setInstance (state);
		state.OnEnter();
	}

	public static void Update () {
		if(state != null) {
			state.Update();
		}
	}
}
