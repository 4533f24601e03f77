/*
 * Central registry for the deck editor scene. It holds Inspector references to the card loader,
 * the save button, the coin display, the selected-card panel and both pop-ups, plus the flags for
 * pending deck changes. It publishes itself through a static instance, so the other editor scripts
 * reach these objects without references of their own.
 */
using UnityEngine;
using UnityEngine.UI;

using DRAVIVIA;

//==========================================================================================================================================
public class DeckEditorValues : MonoBehaviour
{
	//[-----------------------------------------------------]
	[SerializeField] private EditorDeck_LoadAllCards _cardLoader;
	public EditorDeck_LoadAllCards CardLoader { get { return _cardLoader; } }

	[SerializeField] private EditorDeck_BtnSaveDeck _btnSaveButton;
	public EditorDeck_BtnSaveDeck SaveButton { get { return _btnSaveButton; } }

	[SerializeField] private EditorDeck_UIPlayerCoins _uiPlayerCoins;
	public EditorDeck_UIPlayerCoins UIPlayerCoins { get { return _uiPlayerCoins; } }

	[SerializeField] private EditorDeck_UICardSelected _uiCardSelected;
	public EditorDeck_UICardSelected UICardSelected { get { return _uiCardSelected; } }

	[SerializeField] private EditorDeck_WarningPopUp _warningPopUp;
	public EditorDeck_WarningPopUp WarningPopUp { get { return _warningPopUp; } }

	[SerializeField] private DeckEditorConfirmationPopUp _confirmationPopUp;
	public DeckEditorConfirmationPopUp ConfirmationPopUp { get { return _confirmationPopUp; } }

	//General variables
	[SerializeField] private bool _changesToDeckDetected;
	/// <summary>
	/// Read by the exit button to decide whether to ask for confirmation before leaving the editor.
	/// </summary>
	public bool ChangesToDeckDetected { get { return _changesToDeckDetected; } set { _changesToDeckDetected = value; } }
	public bool IsUnblockedDeckChanged { get; set; }

	//[-----------------------------------------------------]
	static public DeckEditorValues StaticInstance;

	//[-----------------------------------------------------]
	void Awake()
	{
		// The instance is set in Awake, and Unity does not fix the Awake order across objects.
		// Other scripts should read StaticInstance from Start or later, as the editor scripts here
		// do, rather than from their own Awake.
		StaticInstance = this;
	}
}
//==========================================================================================================================================
