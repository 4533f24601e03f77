/*
 * Sets the device screen orientation to the value chosen in the Inspector as soon as the object
 * carrying this component wakes up.
 */
using UnityEngine;

public class ForceScreenOrientation : MonoBehaviour
{

	//============================================================================//
	// Variables
	//============================================================================//
	#region Variables
	[SerializeField]
	private ScreenOrientation _screenOrientation;
	#endregion
	
	//============================================================================//
	// Other Getters
	//============================================================================//
	#region Other Getters
	#endregion

	//============================================================================//
	// Get/Set Methods
	//============================================================================//
	#region Get/Set Methods
	#endregion

	//============================================================================//
	// Class Methods
	//============================================================================//
	#region Class Methods
	void Awake()
	{
		// This runs once per instance in Awake. A later instance in another scene replaces the
		// orientation with its own serialized value.
		Screen.orientation = _screenOrientation;
	}
	#endregion
}
