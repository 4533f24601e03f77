/*
 * Keeps the board layout for both sides. Each side has five hand slots and five field slots, each
 * with an in-use flag and the Info of the card that occupies it, plus anchor transforms for hands,
 * decks and graveyards. Awake publishes the instance through StaticInstance and resets every slot,
 * so callers must not use the library before Awake has run. Slot lookups return the first free
 * index, cleanup frees field slots whose card has no resistance left, and repositioning then
 * slides the remaining cards left while keeping Info, flags and PositionInField in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardCardPositionLibrary : MonoBehaviour
{

	/// <summary>
	/// Anchors are indexed in step with the flag and Info arrays below.
	/// </summary>
	public RectTransform[] aHandPlayerPositions;
	public RectTransform[] aHandAIPositions;
	public RectTransform[] aFieldPlayerPositions;
	public RectTransform[] aFieldAIPositions;

	public RectTransform handContenerPlayer;
	public RectTransform handContenerAI;
	public RectTransform deckContenerPlayer;
	public RectTransform deckContenerAI;
	public RectTransform AIGraveyard;
	public RectTransform PlayerGraveyard;

    /// <summary>
    /// Awake reallocates these arrays, so any values set in the inspector are discarded.
    /// </summary>
    public bool[] aHandPlayerPositionIsUsed;
	public bool[] aHandAIPositionIsUsed;
	public bool[] aFieldPlayerPositionIsUsed;
	public bool[] aFieldAIPositionIsUsed;

	public Info[] aFieldPlayerInfo;
	public Info[] aFieldAIInfo;
	public Info[] aHandPlayerInfo;
	public Info[] aHandAIInfo;

	public static BoardCardPositionLibrary StaticInstance;

	// Use this for initialization
	void Awake ()
	{
		StaticInstance = this;

        aHandPlayerPositionIsUsed = new bool[5];
		aHandAIPositionIsUsed = new bool[5];
		aFieldPlayerPositionIsUsed = new bool[5];
		aFieldAIPositionIsUsed = new bool[5];
		aFieldPlayerInfo = new Info[5];
		aFieldAIInfo = new Info[5];
		aHandPlayerInfo = new Info[5];
		aHandAIInfo = new Info[5];

		for (int i = 0; i < 5; i++) {
			aHandPlayerPositionIsUsed [i] = false;
			aHandAIPositionIsUsed [i] = false;
			aFieldPlayerPositionIsUsed [i] = false;
			aFieldAIPositionIsUsed [i] = false;
			aFieldPlayerInfo [i] = null;
			aFieldAIInfo [i] = null;
			aHandPlayerInfo [i] = null;
			aHandAIInfo [i] = null;
		}
	}
  
    // Use this for initialization
	void Start ()
    {
        if (DebugLabelDisplay.StaticInstance != null)
        {
            DebugLabelDisplay.StaticInstance.AddDebug("BoardCardPositionLibrary___1 :::: 4");
        }
    }

	/// <summary>
	/// Returns the lowest free field index, or -1 when no slot is free; for example, flags
	/// [T,T,F,T,F] give 2.
	/// </summary>
	public int NewIndexPositionOnFieldPlayer ()
	{
		for (int i = 0; i < aFieldPlayerPositionIsUsed.Length; i++) {
			if (aFieldPlayerPositionIsUsed [i] == false)
				return i;
		}
		return -1;
	}

	public int NewIndexPositionOnFieldAI ()
	{
		for (int i = 0; i < aFieldAIPositionIsUsed.Length; i++) {
			if (aFieldAIPositionIsUsed [i] == false)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Returns all five slots in order, with null for empty ones, so slot positions are kept and
	/// callers must check for null.
	/// </summary>
	public List<Info> FieldAICardsList ()
	{
		List<Info> lista = new List<Info> ();
		for (int i = 0; i < 5; i++) {
			lista.Add (BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [i]);
		}
		return lista;
	}

	public List<Info> FieldPlayerCardsList ()
	{
		List<Info> lista = new List<Info> ();
		for (int i = 0; i < 5; i++) {
			lista.Add (BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [i]);
		}
		return lista;
	}

	public List<Info> HandAICardsList ()
	{
		List<Info> lista = new List<Info> ();
		for (int i = 0; i < 5; i++) {
			lista.Add (BoardCardPositionLibrary.StaticInstance.aHandAIInfo [i]);
		}
		return lista;
	}

	/// <summary>
	/// Frees every slot whose card has Resistance of zero or less and leaves a gap for
	/// RepositionFieldPlayerAfterBattle to close; the card object itself is left as it is.
	/// </summary>
	public void CleanFieldPlayerMemory ()
	{
		for (int i = 0; i < 5; i++) {
			if (BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [i] != null) {
				if (BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [i].Resistance <= 0) {
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [i] = null;
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerPositionIsUsed [i] = false;
				}
			}
		}
	}

	public void CleanFieldAIMemory ()
	{
		for (int i = 0; i < 5; i++) {
			if (BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [i] != null) {
				if (BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [i].Resistance <= 0) {
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [i] = null;
					BoardCardPositionLibrary.StaticInstance.aFieldAIPositionIsUsed [i] = false;
				}
			}
		}
	}

	/// <summary>
	/// Compacts cards toward index 0 by moving any card one slot left when its left neighbour is
	/// empty, and four passes cover a card travelling from slot 4 to slot 0. For example,
	/// [A,null,null,B,null] gives B 3→2 in the first pass and 2→1 in the second, ending as
	/// [A,B,null,null,null]. B gets one StartMovement call per step.
	/// </summary>
	public void RepositionFieldPlayerAfterBattle ()
	{
		int contador = 1;
		for (int i = 0; i < 4; i++) {
			for (int j = contador; j < 5; j++) {
				if (BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [j - 1] == null && BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [j] != null) {
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [j].gameObject.GetComponent <CardMovement> ().StartMovement (BoardCardPositionLibrary.StaticInstance.aFieldPlayerPositions [j - 1].position);
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [j].PositionInField = j - 1;
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerPositionIsUsed [j - 1] = true;
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerPositionIsUsed [j] = false;
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [j - 1] = BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [j];
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo [j] = null;
				}
			}

		}
	}

	/// <summary>
	/// Applies the same compaction to the AI field.
	/// </summary>
	public void RepositionFieldAIAfterBattle ()
	{
		int contador = 1;
		for (int i = 0; i < 4; i++) {
			for (int j = contador; j < 5; j++) {
				if (BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j - 1] == null && BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j] != null) {
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j].gameObject.GetComponent <CardMovement> ().StartMovement (BoardCardPositionLibrary.StaticInstance.aFieldAIPositions [j - 1].position);
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j].PositionInField = j - 1;
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j - 1] = BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j];
					BoardCardPositionLibrary.StaticInstance.aFieldAIPositionIsUsed [j - 1] = true;
					BoardCardPositionLibrary.StaticInstance.aFieldAIPositionIsUsed [j] = false;
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j - 1] = BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j];
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo [j] = null;



				}
			}

		}
	}

	/// <summary>
	/// Counts in-use flags rather than non-null Info, so the result depends on the two staying in
	/// step. Any turn value other than Player or AI gives 0.
	/// </summary>
	public int NCardsInField (EnumTurns eTurn)
	{
		int cantidad = 0;
		if (eTurn == EnumTurns.Player) {
			for (int i = 0; i < 5; i++) {
				if (BoardCardPositionLibrary.StaticInstance.aFieldPlayerPositionIsUsed [i] == true) {
					cantidad++;
				} 
			}
		} else if (eTurn == EnumTurns.AI) {
			for (int i = 0; i < 5; i++) {
				if (BoardCardPositionLibrary.StaticInstance.aFieldAIPositionIsUsed [i] == true) {
					cantidad++;
				} 
			}
		} 
		return cantidad;
	}

	/// <summary>
	/// Counts the same way as NCardsInField but for hands, also giving 0 for other turn values.
	/// </summary>
	public int NCardsInHand (EnumTurns eTurn)
	{
		int cantidad = 0;
		if (eTurn == EnumTurns.Player) {
			for (int i = 0; i < 5; i++) {
				if (BoardCardPositionLibrary.StaticInstance.aHandPlayerPositionIsUsed [i] == true) {
					cantidad++;
				} 
			}
		} else if (eTurn == EnumTurns.AI) {
			for (int i = 0; i < 5; i++) {
				if (BoardCardPositionLibrary.StaticInstance.aHandAIPositionIsUsed [i] == true) {
					cantidad++;
				} 
			}
		} 
		return cantidad;
	}
}
