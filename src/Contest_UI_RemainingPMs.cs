/*
 * Shows the player's magic-point total, switching the sprite and text color between a has-points
 * and a no-points style.
 */
using UnityEngine;
using UnityEngine.UI;

public class Contest_UI_RemainingPMs : MonoBehaviour {

	[Header("References")]
	[SerializeField]
	private Image _refImgComponent;
	[SerializeField]
	private Text _refTxtComponent;

	[Header("Sprites")]
	[SerializeField]
	private Sprite _spPlayerHasPMs;
	[SerializeField]
	private Sprite _spPlayerHasNoPMs;

	[Header("Colors")]
	[SerializeField]
	private Color _clPlayerHasPMs;
	[SerializeField]
	private Color _clPlayerHasNoPMs;

	public void RefreshUI(int playerPMs){
		// Zero and negative totals both take the no-points style; for example, 0 shows "0" in
		// _clPlayerHasNoPMs.
		if (playerPMs > 0) {
			_refImgComponent.sprite = _spPlayerHasPMs;
			_refTxtComponent.color = _clPlayerHasPMs;
		} else {
			_refImgComponent.sprite = _spPlayerHasNoPMs;
			_refTxtComponent.color = _clPlayerHasNoPMs;
		}

		_refTxtComponent.text = string.Empty + playerPMs;
	}

}
