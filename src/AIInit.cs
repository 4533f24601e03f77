using UnityEngine;

/// <summary>
/// The enemy AI of the board. BoardGameObjects holds it in its AI field, and the board code reaches
/// the decisions through aiLibrary (summon, abilities, combat).
/// </summary>
public class AIInit : MonoBehaviour
{
	/// <summary>
	/// Built by the field initialiser, so it is ready as soon as the component exists, before any
	/// Awake runs. AILibrary is not serializable, so no scene value replaces it.
	/// </summary>
	public AILibrary aiLibrary = new AILibrary();

	/// <summary>
	/// Added to the BoardGameObjects object, the component fills the board's AI field when the scene
	/// left it empty.
	/// </summary>
	private void Awake()
	{
		if (aiLibrary == null)
		{
			aiLibrary = new AILibrary();
		}

		BoardGameObjects board = GetComponent<BoardGameObjects>();
		if (board != null && board.AI == null)
		{
			board.AI = this;
		}
	}

	/// <summary>
	/// By Start every Awake has run, so BoardGameObjects.StaticInstance is set even when this
	/// component sits on another object.
	/// </summary>
	private void Start()
	{
		if (BoardGameObjects.StaticInstance != null && BoardGameObjects.StaticInstance.AI == null)
		{
			BoardGameObjects.StaticInstance.AI = this;
		}
	}
}
