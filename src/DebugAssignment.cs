using UnityEngine;

/// <summary>
/// Empty placeholder; Start and Update do nothing.
/// </summary>
public class DebugAssignment : MonoBehaviour
{
	// Use this for initialization
	void Start() { }

	// Update is called once per frame
	void Update ()
	{
	    
	}
}
