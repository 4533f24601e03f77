using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class DebugLabelDisplay : MonoBehaviour {

	[SerializeField] private Text txtComponent;

	public static DebugLabelDisplay StaticInstance;
	[SerializeField]
	public bool debugMessages;

	// Message to show
	private string message = string.Empty;
	// Use this for initialization
	void Awake () {
		// An inactive object would not get Awake, so this branch only matters in unusual
		// activation orders.
		if(gameObject.activeSelf == false)
		{
			Destroy(gameObject);
		}
		StaticInstance = this;

		// Desactiva el debug si para el reel.
		if(debugMessages == false)
		{
			// StaticInstance is set before the object may be hidden, so callers still reach it
			// while messages are off.
			gameObject.SetActive(false);
		}
	}
	
	public void SetDebug(string s)
	{
		message = s;
		setText();
	}

	public void AddDebug(string s)
	{
		// Each added line starts on a new line with " -".
		message = message +  "\n -" + s;
		setText();
	}

	// Method that sends debug info
	private void setText()
	{
		txtComponent.text = message;
	}
}
