using UnityEngine;

/// <summary>
/// The enemy AI of the board. BoardGameObjects holds it in its AI field, and the board code reaches
/// the decisions through aiLibrary (summon, abilities, combat).
/// </summary>
public class AIInit : MonoBehaviour
{
	/// <summary>
	/// AILibrary is not serializable, so no scene value replaces it.
	/// </summary>
	public AILibrary aiLibrary = new AILibrary();
}
