using DRAVIVIA;
using UnityEngine;

/// <summary>
/// Base for test-profile helpers. Initialize does nothing unless _testing is set.
/// </summary>
public abstract class DebugProfile : MonoBehaviour
{

	#region Variables Privadas

	[Tooltip("Activate this to enter into TESTING Mode")]
	[SerializeField] protected bool _testing;

	[HeaderAttribute ("Profile Values")]
	[SerializeField] protected string _name;															// Nombre del Usuario que se está creando.
	[SerializeField] protected string _lastname;														// Apellido del Usuario que se está creando.
	[SerializeField] protected string _nickname;														// Alias o NickName del usuario que se está creando.
	[SerializeField] protected int _gold;																// Puntos de GOLD del usuario a ser creado.
	[SerializeField] protected Gender _gender;														// Género el usuario que será creado. 
	[SerializeField] protected Mode _mode;																// Modo de juego del usuario que se está creando. 
	#endregion

	#region Metodos privados

	#region Inicializadores

	protected virtual void Initialize()
	{
		if(!_testing)
		{
			this.enabled = false;
			return;
		}

		ComProjectValues.SetAllowDebugging (true, gameObject);
		//Con valores de testing básicos.
		var profile = new Profile_BE();
		// The id is set to -1 so the profile is not confused with a stored one.
		profile.id = -1;
		profile.name = _name;
		profile.last_name = _lastname;
		profile.nickname = _nickname;
		profile.gender = _gender.ToString();
		profile.gold = _gold;
		// The Mode value is stored directly: ONLINE is 0 and OFFLINE is 1.
		profile.is_local = (sbyte)_mode;

		if (ProjectValues.AllowDebugging) Debug.Log("USUARIO DE TEST ACTIVADO");
		ComSessionValues.SetCurrentUser(profile, gameObject);
	}

	#endregion

	#endregion

	#region Metodos Unity
	void Awake()
	{
		Initialize();
	}
	#endregion

	#region Enumeradores
	public enum Gender
	{
		M = 0,
		F = 1
	}
	public enum Mode
	{
		ONLINE = 0,
		OFFLINE = 1
	}
	#endregion

}
