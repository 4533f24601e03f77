/*
 * Loads a card record by id and exposes its stats and two sprites through read-only properties.
 * Setting ID, or calling InitializeValues, fills all of these and then calls SetUpInfo on the Info
 * component of the same object.
 */
using UnityEngine;
using DRAVIVIA;

public class DB_CardInfo : MonoBehaviour {
	
	Card_BE _card;
	Sprite _cardSprite;
	Sprite _normalColorSize;
	Sprite _openColorSize;
	
	#region Public Properties
	public int ID 
	{
		get{
			return _card.id;
		}
		set{
			InitializeValues( value );
		}
	}
	
	public string Name 
	{
		get{
			return _card.name;
		}
	}
	
	/// <summary>
	/// Obtiene la descripcion de la carta
	/// </summary>
	public string Description 
	{
		get{
			return _card.description;
		}
	}
	
	public int AttackPoints 
	{
		get{
			return _card.attack_points;
		}
	}
	
	public int DefensePoints 
	{
		get{
			return _card.defense_points;
		}
	}
	
	public GameConstants.EnumAbilities Ability 
	{
		get{
			// id_ability is cast to int first, then to EnumAbilities.
			return (GameConstants.EnumAbilities)(int)_card.id_ability;
		}
	}
	
	#endregion
	
	#region SpriteProperties

	public Sprite NormalColorSize {
		get {
			return _normalColorSize;
		}
	}

	public Sprite OpenColorSize {
		get {
			return _openColorSize;
		}
	}

	#endregion
	
	#region Private Methods
	private void TransferValuesToInfo()
	{	
		Info cardInfo = GetComponent<Info>();
		
		cardInfo.SetUpInfo();
	}
	#endregion
	
	public void InitializeValues( int idCard )
	{
		InitializeValues( idCard , string.Empty );
	}
	
	public void InitializeValues( int idCard , string index )
	{
		_card 				= new DaoCard().dbo_Select(idCard);

		// Turns each literal backslash-n and backslash-quote sequence in the stored text into a
		// real newline or quote.
		_card.description= _card.description.Replace("\\n", "\n").Replace("\\\"","\"");

		if(ProjectValues.AllowDebugging) Debug.Log ("Creando Carta con indice: "+ index);
		// The one-argument overload passes an empty index, so the object gets the bare card name.
		gameObject.name 	= _card.name+index; 
		
		// The record and the sprites are set before Info.SetUpInfo runs.
		UploadGraphicResources();
		TransferValuesToInfo();
	}
	
	private void UploadGraphicResources()
	{
		_normalColorSize 	= SpriteLib.Game.GetCardOnField( _card.id );
		_openColorSize 		= SpriteLib.Game.GetCardOpen( _card.id );
	}
}
