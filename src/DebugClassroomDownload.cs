/*
 * Seeds the classroom download state for testing. Awake disables the component and stops when the
 * testing flag is off; otherwise it runs Initialize, which turns on debug logging and registers
 * eight sample assignments, two for each of subject ids 7 to 10.
 */
using static ClassroomSync;
using UnityEngine;
using System.Collections.Generic;
using static AppConstants;

/**
 * 
 * Script que sirve como inicializador en modo debug de la escena RewardPhasePrimary. Debug para despliegue de resultados de asignaciones descargadas.
 * 
 * */
public class DebugClassroomDownload : MonoBehaviour
{
	#region Atributos del MonoBehaviour
	[Tooltip("Activate this to enter into TESTING Mode")]
	[SerializeField] protected bool _testing;										// Booleano que regula si se inicializa en modo testing
	#endregion

	#region Métodos Privados

	#region Inicializadores
	/// <summary>
	/// Virtual so a subclass can replace the sample data; it is reached from Awake only after the
	/// testing check has passed.
	/// </summary>
	protected virtual void Initialize()
	{
		ComProjectValues.SetAllowDebugging (true, gameObject);
		List<AssignmentInfo> asgInfos;
		asgInfos = new List<AssignmentInfo>();
		asgInfos.Add(new AssignmentInfo{Id = 1, Name = "AsgmA", SubjectId = 7});
		asgInfos.Add(new AssignmentInfo{Id = 2, Name = "AsgmB", SubjectId = 7});
		asgInfos.Add(new AssignmentInfo{Id = 3, Name = "AsgmC", SubjectId = 8});
		asgInfos.Add(new AssignmentInfo{Id = 4, Name = "AsgmD", SubjectId = 8});
		asgInfos.Add(new AssignmentInfo{Id = 5, Name = "AsgmE", SubjectId = 9});
		asgInfos.Add(new AssignmentInfo{Id = 6, Name = "AsgmF", SubjectId = 9});
		asgInfos.Add(new AssignmentInfo{Id = 7, Name = "AsgmG", SubjectId = 10});
		asgInfos.Add(new AssignmentInfo{Id = 8, Name = "AsgmH", SubjectId = 10});
		// The same list instance is passed as both arguments, so both receive identical content.
		ComSessionValues.ComClassroomValues.SetAssignmentsToDownload(asgInfos, asgInfos);

		if (ProjectValues.AllowDebugging) Debug.Log("DEBUG: ASSIGMENTS PARA DESCARGA ACTIVADO");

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
