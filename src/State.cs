/*
 * Base for every game phase. AppStateManager calls OnEnter, Update and OnExit, phase events arrive
 * through OnCallback, and all of them do nothing unless overridden.
 */
using UnityEngine;

public class State {
  protected State stateInstance;

  public void setInstance (State state) {
    stateInstance = state;
  }

  public virtual void OnEnter () {}

  public virtual void Update() {}

  public virtual void OnExit() {}

  public virtual void OnCallback (EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args = null) {}
}
