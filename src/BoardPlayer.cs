/*
 * Lets the player be a target by passing the value straight to the callback.
 */
using System;

public class BoardPlayer : ITargeteable {
	public void Target (Action<int> onTarget, int value) {
		onTarget(value);
	}
}
