/*
 * Relays a stop request to the phase label's stopAnimation.
 */
using UnityEngine;

public class PhaseAnimation : MonoBehaviour {

    public BoardPhaseLabelDisplay label;

    public void StopAnim()
    {
        this.label.stopAnimation();
    }
}
