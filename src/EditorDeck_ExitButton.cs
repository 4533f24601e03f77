/*
 * Handles the deck editor's return action. With unsaved changes it opens the confirmation pop-up;
 * otherwise it exits straight through the card loader.
 */
using UnityEngine;

//==========================================================================================================================================
public class EditorDeck_ExitButton : MonoBehaviour
{
	//[-----------------------------------------------------]
	//Referenciar a atributos de DeckEditorValues
	//[-----------------------------------------------------]
	
	private void Start()
	{
		// Needs a ReturnButton on the same GameObject for the subscription to be made.
		GetComponent<ReturnButton>().Return += ExitDeckEditor;
	}
	
	public void ExitDeckEditor()
	{
		PersistentSFX.PlayStandardButtonSfx();
		if( DeckEditorValues.StaticInstance.ChangesToDeckDetected )
		{
			DeckEditorValues.StaticInstance.ConfirmationPopUp.Show();
			return;
		}

		DeckEditorValues.StaticInstance.CardLoader.CheckUnblockedAndExit();
	}
}
//==========================================================================================================================================
