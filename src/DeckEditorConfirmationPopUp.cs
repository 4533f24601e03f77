/*
 * Confirmation dialog for leaving the deck editor. It either saves a full deck and then opens the
 * menu, or exits through the card loader without saving, and it reaches the loader and warning
 * pop-up through DeckEditorValues.StaticInstance.
 */
using UnityEngine;
using UnityEngine.UI;

using DRAVIVIA;

//==========================================================================================================================================
public class DeckEditorConfirmationPopUp : MonoBehaviour
{
	//[-----------------------------------------------------]
	
	//[-----------------------------------------------------]
	
	public void SaveAndExit()
	{
		PersistentSFX.PlayButtonSfx( PersistentSFX.SFX.INT_04 );
		// A deck that is not full cannot be saved, so this dialog closes and the warning pop-up is
		// shown in its place.
		if( !DeckEditorValues.StaticInstance.CardLoader.IsDeckFull() )
		{
			gameObject.SetActive( false );
			DeckEditorValues.StaticInstance.WarningPopUp.Show( "Tu deck aun no tiene 10 cartas!" );
			return;
		}

		// The menu scene is loaded from the callback, so the switch happens only when SaveValues
		// invokes it.
		DeckEditorValues.StaticInstance.CardLoader.SaveValues( () => ComSceneSwitch.GoMenuGameScene( null ) );
	}

	//[-----------------------------------------------------]
	public void ExitWithoutSave()
	{
		DeckEditorValues.StaticInstance.CardLoader.CheckUnblockedAndExit();
	}

	//[-----------------------------------------------------]
	public void Show()
	{
		gameObject.SetActive( true );
	}

	//[-----------------------------------------------------]
	public void Hide()
	{
		PersistentSFX.PlayButtonSfx( PersistentSFX.SFX.INT_16 );
		gameObject.SetActive( false );
	}
}
//==========================================================================================================================================
