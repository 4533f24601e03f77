using UnityEngine;
[System.Obsolete("Callback should be replaced by Action and Func.")]
public class Callback : System.Object
{
	public enum EnumStateCallbackFunctions
	{
		CardMovementToGraveyardCallback,
		FadeCallback,
		PhaseLabelAnimationCallback
	};
	
	//Function name
	private string _functionName;
	
	public EnumStateCallbackFunctions _functionNameEnum;
	
	//the gamestate we are in.
	private EnumGameState _gameState;
	
	//state name
	private State _stateName;
	
	//reference to the class on which the function is called
	private GameObject _className;
	//set in constructor
	
	//args
	private string[] _args;
	
	//is this in the state or is it a CPU class
	private bool _isInState;
	
	//constructor
	public Callback(string functionName, GameObject className) {
		_functionName = functionName;
		_className = className;
	}
	
	//constructor for state in statemachine
	public Callback(EnumGameState gameState, EnumStateCallbackFunctions functionName, string[] args=null) {
		_isInState = true;
		_functionNameEnum = functionName;
		_gameState = gameState;
		_args = args;
	}
	
	/// <summary>
	/// Unity treats a destroyed GameObject as false here; then nothing runs, because only the state
	/// constructor sets _isInState.
	/// </summary>
	public void doCallback(string parameters="") {
		//if this is a GameObject, use sendmessage
		if (_className)
		{
			// With Unity's default options, SendMessage logs an error if no component on the
			// object has a method of this name.
			_className.SendMessage(_functionName + "");
		}
		else if(_isInState)
		{
			AppStateManager.state.OnCallback(_gameState, _functionNameEnum, _args);
		}
	}	
}
