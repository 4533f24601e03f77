using DRAVIVIA;
using UnityEngine;
using GardaTro;
using System;
using static AppConstants;

/*
 * 
 * Clase que sirve como inicializador en modo debug del StatePhase "Connection Promo Code" del BoardGame, donde el estudiante ingresa el código de su salón.
 * */
public class DebugClassroomSync : DebugProfile 
{

	#region Static Access

	public static DebugClassroomSync StaticInstance;

	/// <summary>
	/// False until some instance has run Initialize, because StaticInstance stays null until then.
	/// </summary>
	public static bool IsTesting
	{
		get
		{
			return (StaticInstance != null ? StaticInstance._testing : false);
		}
	}
	#endregion Static Access

	[HeaderAttribute ("Debug Values")]
	[SerializeField] public string ClassroomCode;										// Código del salón obtenido por respuesta de http request. 
	[SerializeField] public int ClassroomId;											// Id del salón 
	[SerializeField] public EnumErrorTypes WSResult;									// Tipo de respuesta de http request.
	public Classroom_BE InfoDebug;
		
	#region Metodos privados

	#region Inicializadores

	/// <summary>
	/// This method hides the base Initialize instead of overriding it. The base still runs first,
	/// and it returns without setting the profile when not testing.
	/// </summary>
	protected virtual void Initialize()
	{
		base.Initialize();
		StaticInstance = this;
		ComProjectValues.SetAllowDebugging (true, gameObject);
		InfoDebug = new Classroom_BE
		{
			id = 999,
			id_school = 99999,
			school_name = "La escuela de pedrito",
			grade = 1234,
			section = "El salon de pedrito",
			created = DateTime.Now,
			modified = DateTime.Now,
			finalization = DateTime.Now,
			deleted = 0,
			closed = 0
		};
		
		if (ProjectValues.AllowDebugging) Debug.Log("DEBUG: INFO DE CLASSROOMSYNC ESTABLECIDA");


	}

	#endregion
	#endregion Metodos privados

	#region Metodos Unity

	void Awake()
	{
		if(!_testing)
		{
			this.enabled = false;
			return;
		}
		Initialize();
	}

	#endregion Metodos Unity
}
