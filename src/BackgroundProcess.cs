/*
 * Keeps one object alive across scene loads so that code without its own MonoBehaviour can run
 * coroutines on it. Awake asks the base class whether to keep or destroy this copy, and only a
 * kept copy is stored in the static field. ProcessInBackground then starts a given task on that
 * object, so the work continues after scene changes.
 */
using System.Collections;
using UnityEngine;

public class BackgroundProcess : PersistentBehaviour
{
	//============================================================================//
	// Variables
	//============================================================================//
	#region Variables
	private static readonly string CN = OMUtilities.DebugClassNameLabel<BackgroundProcess>(4);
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
	public static BackgroundProcess StaticInstance;

	void Awake()
	{
		// Persist returns false for a duplicate, which is also being destroyed, so StaticInstance
		// keeps pointing at the first surviving instance.
		if (Persist()) {
			StaticInstance = this;
		}
	}

	/// <summary>
	/// Método para ejecutar un corrutina en BackgroundProcess
	/// </summary>
	/// <param name="task">Tarea a ejecutar.</param>
	public static bool ProcessInBackground(IEnumerator task)
	{
		// With no live instance the task never starts, and the caller learns this only from the
		// false return value.
		if (StaticInstance != null) {
			if (ProjectValues.AllowDebugging) Debug.Log(CN + "Ejecutando proceso en segundo plano...");
			StaticInstance.StartCoroutine(task);
			return true;
		}
		
		if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "No existe una instancia de BackgroundProcess, proceso no iniciado.");
		return false;
	}
	#endregion
}
