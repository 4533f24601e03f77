/*
 * Save button of the deck editor. SaveDeck refuses a deck that is not full. Otherwise it disables
 * every button found under the scene canvas and the deck scroll view, asks the card loader to
 * save, then calls SetToInactive. SetToInactive re-enables all of them and turns only this button
 * off, so the lock lasts just until SaveValues returns.
 */
using UnityEngine;
using UnityEngine.UI;

using DRAVIVIA;

//==========================================================================================================================================
public class EditorDeck_BtnSaveDeck : MonoBehaviour
{
	//[-----------------------------------------------------]
	[SerializeField] private Image _imgComponent;
	[SerializeField] private Button _btnComponent;

	[SerializeField] private Sprite _buttonOff;
	[SerializeField] private Sprite _buttonOn;

    [SerializeField] private ScrollRect ScrollDeck; //Enviarlo desde el editor para retornar los active y disable de esto

    [SerializeField] private GameObject SceneCanvas;
    private Button[] _sceneButtons;

    //[-----------------------------------------------------]
    //[-----------------------------------------------------]
    //[-----------------------------------------------------]
    //[-----------------------------------------------------]
    void Start()
    {
        //Buscar todos los botones en Scene Canvas y desactivarlos mientras que se está guardando el Deck...
        _sceneButtons = SceneCanvas.GetComponentsInChildren<Button>();
    }

	//[-----------------------------------------------------]
	public void SetToActive()
	{
		_btnComponent.interactable = true;
		_imgComponent.sprite = _buttonOn;
	}

	//[-----------------------------------------------------]
	public void SetToInactive()
	{
		// Besides turning this button off, this undoes the lock from SaveDeck by re-enabling the
		// scroll view and every collected scene button.
		PersistentSFX.PlayNotificationSfx( PersistentSFX.SFX.INT_18 );
	    ScrollDeck.enabled = true;

        foreach( var btn in _sceneButtons )
        {
            btn.interactable = true;
        }

		// Set after the loop so this button stays off even if it is one of the scene buttons just
		// re-enabled.
		_btnComponent.interactable = false;
		_imgComponent.sprite = _buttonOff;
	}

	//[-----------------------------------------------------]
	public void SaveDeck()
	{
	    PersistentSFX.PlayButtonSfx( PersistentSFX.SFX.INT_04 );
	    if (!DeckEditorValues.StaticInstance.CardLoader.IsDeckFull())
	    {
	        DeckEditorValues.StaticInstance.WarningPopUp.Show("Tu deck aun no tiene 10 cartas!");
	        return;
	    }

        //Desabilitar pantalla
        foreach( var btn in _sceneButtons )
        {
            btn.interactable = false;
        }

	    ScrollDeck.enabled = false;

        // A null callback keeps the player in the editor after saving.
        DeckEditorValues.StaticInstance.CardLoader.SaveValues(null);

        SetToInactive();
	}
}
//==========================================================================================================================================
