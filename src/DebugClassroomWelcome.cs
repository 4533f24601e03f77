using UnityEngine;
using DRAVIVIA;

/**
 * 
 * Script que sirve como inicializador en modo debug. Establece la información del salón actual.
 * 
 * */
public class DebugClassroomWelcome : MonoBehaviour
{
	#region Atributos del MonoBehaviour
	[Tooltip("Activate this to enter into TESTING Mode")]
	[SerializeField] protected bool _testing;										// Booleano que regula si se inicializa en modo testing
	#endregion

	#region Métodos Privados

	#region Inicializadores
	protected virtual void Initialize()
	{
		ComProjectValues.SetAllowDebugging (true, gameObject);
		ComSessionValues.ComClassroomValues.SetCurrentClassroom (new DRAVIVIA.Classroom_BE{school_name = "La escuela de pedrito", section = "EL salon de pedrito"});
		if (ProjectValues.AllowDebugging) Debug.Log("DEBUG: INFO DE SALON ESTABLECIDA");

	}
	#endregion

	#endregion
	#region Métodos de Unity
	void Awake()
	{
		if(!_testing)
		{
			this.enabled = false;
			return;
		}
		Initialize();
	}
	#endregion
}
