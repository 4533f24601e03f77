/*
 * Starts the state machine in the Start state and passes Unity's per-frame Update to
 * AppStateManager.
 */
using UnityEngine;

public class StateManagerInit : MonoBehaviour {
	private void Start () {
		AppStateManager.GoToState(EnumGameState.Start);
		if(DebugLabelDisplay.StaticInstance != null){
			DebugLabelDisplay.StaticInstance.AddDebug("StateManagerInit ___ 5 :::: 0");
		}
	}

	private void Update () {
		AppStateManager.Update();
	}
}
