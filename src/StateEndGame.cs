/*
 * Final state: it only logs on entry and starts no further transition.
 */
using UnityEngine;

public class StateEndGame : State {
	public override void OnEnter () {
		Debug.Log("***StateEndGame");
	}
}
