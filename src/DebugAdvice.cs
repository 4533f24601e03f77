using UnityEngine;

/// <summary>
/// Holds the id of the advice to test; Awake does nothing with it.
/// </summary>
public class DebugAdvice : MonoBehaviour 
{

	// ID del Advice a testear.
	[SerializeField] private int _adviceId;

	// Use this for initialization
	void Awake () 
	{ 
	
	}
}
