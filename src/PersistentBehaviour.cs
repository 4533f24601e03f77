/*
 * Lets a MonoBehaviour be the single copy of its type that survives scene loads. A subclass calls
 * Persist, as BackgroundProcess does from Awake, and acts on the result. True means this object
 * was kept and marked to survive loads; false means it is being destroyed.
 */
using UnityEngine;

public abstract class PersistentBehaviour : MonoBehaviour
{
	//============================================================================//
	// Variables
	//============================================================================//
	#region Variables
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
	protected bool Persist()
	{
		// Destruimos la instancia duplicada.
		if (FindObjectsOfType(GetType()).Length > 1) {
			// The search counts this object too, so a count above one means another copy already
			// exists. The newcomer's whole GameObject is destroyed, which Destroy carries out at
			// the end of the frame.
			Destroy(gameObject);
			return false;
		} else { // Preservamos la unica instancia.
			DontDestroyOnLoad(gameObject);
			return true;
		}
	}
	#endregion
}
