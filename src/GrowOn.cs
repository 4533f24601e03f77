/*
 * Animates a UI element's RectTransform size between its starting size and a grown size set as
 * percentages. While IsTrigger is set, each fixed step grows it; otherwise each step shrinks it
 * back. It snaps to the exact target once passed. Disabling restores the original size.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class GrowOn : MonoBehaviour {
    //Flags
    public bool IsTrigger;

    //Variables
    public float Speed;
    public float XGrowth;
    public float YGrowth;

    //Members
    Vector2 _originalSizeDelta;
    Vector2 _grownSizeDelta;
    Vector2 _growthDiff;
    RectTransform _rt;

    void Awake() {
        _rt = GetComponent<RectTransform>();
        _originalSizeDelta = _rt.sizeDelta;
        // With a 100x50 start, XGrowth 20 and YGrowth 10, the grown size is 120x55 and the
        // difference is 20x5.
        _grownSizeDelta = new Vector2(_originalSizeDelta.x * (1f + (XGrowth / 100f)),
                                    _originalSizeDelta.y * (1f + (YGrowth / 100f)));
        _growthDiff = new Vector2(_grownSizeDelta.x - _originalSizeDelta.x,
                                    _grownSizeDelta.y - _originalSizeDelta.y);
    }

    // Use this for initialization
    void Start () {
	    
	}
	
	// Called on every fixed timestep, independent from fps.
	void FixedUpdate () {
	    if(IsTrigger) {
            if(_rt.sizeDelta.sqrMagnitude < _grownSizeDelta.sqrMagnitude) {
                // Each step adds growthDiff times fixedDeltaTime times Speed, so at Speed 1 the
                // full change takes about one second and at Speed 2 half that. Squared length is
                // compared so both axes stop together.
                _rt.sizeDelta += new Vector2(_growthDiff.x * Time.fixedDeltaTime * Speed, 
                                            _growthDiff.y * Time.fixedDeltaTime * Speed);
            } else {
                _rt.sizeDelta = _grownSizeDelta;
            }
        } else {
            if(_rt.sizeDelta.sqrMagnitude > _originalSizeDelta.sqrMagnitude) {
                _rt.sizeDelta -= new Vector2(_growthDiff.x * Time.fixedDeltaTime * Speed,
                                            _growthDiff.y * Time.fixedDeltaTime * Speed);
            } else {
                _rt.sizeDelta = _originalSizeDelta;
            }
        } 
	}
	
	/// <summary>
	/// Resets to the original size and clears the trigger, so re-enabling starts from rest.
	/// </summary>
	void OnDisable() {
	    _rt.sizeDelta = _originalSizeDelta;
	    IsTrigger = false;
	}
}
