/*
 * Handles the board's exit and restart buttons through one shared confirmation popup. The popup's
 * message text records which action is pending, and ConfirmButton reads that text back to choose
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardBtnListeners : MonoBehaviour {


	/// <summary>
	/// When a ReturnButton component is present, its Return event runs the same exit flow as the
	/// exit button.
	/// </summary>
	private void Awake(){
		var returnButton = GetComponent<ReturnButton> ();
		if (returnButton != null) {
			returnButton.Return += ListenerExitGame;
		}
	}

    public void ExitGameNoConfirmation() {
        ComSceneSwitch.GoMenuGameScene(gameObject);
    }

    public void ListenerExitGame() {
        PersistentSFX.PlayStandardButtonSfx();
        if (ProjectValues.AllowDebugging) {
            Debug.Log(AppStateManager.CurrentState);
        }
        // After the game has ended, exit happens at once, with no confirmation.
        if (AppStateManager.CurrentState == EnumGameState.EndGame) {
            ExitGameNoConfirmation();
        } else {
            BoardGameObjects.StaticInstance.messagePopup.text = "¿Está seguro que desea salir?";
            BoardGameObjects.StaticInstance.confirmationPopup.SetActive(true);
        }
    }

    public void ListenerRestartGame() {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_02);
        BoardGameObjects.StaticInstance.messagePopup.text = "¿Está seguro que desea reiniciar?";
        BoardGameObjects.StaticInstance.confirmationPopup.SetActive(true);
    }

    public void ConfirmButton() {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_02);
        // The exit prompt contains "salir" and the restart prompt does not, so this text check
        // tells them apart. In contest mode, exit goes to contest assignment instead of the menu.
        if(GameValues.ContestMode && BoardGameObjects.StaticInstance.messagePopup.text.Contains("salir")) {
            ComSceneSwitch.GoContestAssignmentScene();
            return;
        }
        if (BoardGameObjects.StaticInstance.messagePopup.text.Contains("salir")) {
            ComSceneSwitch.GoMenuGameScene(gameObject);
        } else {
            ComSceneSwitch.GoCanalizationGameScene(gameObject);
        }
        
    }

    public void RejectButton() {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);
        BoardGameObjects.StaticInstance.confirmationPopup.SetActive(false);
    }
}
