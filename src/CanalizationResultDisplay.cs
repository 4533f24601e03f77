/*
 * Shows a correct or incorrect outcome: SetResult switches this object on, picks the matching
 * sprite, result panel and notification clip, and plays that clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanalizationResultDisplay : MonoBehaviour {

	[SerializeField] private Sprite _imgCorrect;
	[SerializeField] private Sprite _imgIncorrect;
	[SerializeField] private Image _img;
    [SerializeField] private AudioSource _audioComponent;

	[SerializeField] private GameObject _resultDisplayCorrect;
	[SerializeField] private GameObject _resultDisplayIncorrect;

	void Start () {
		
	}

	/// <summary>
	/// Both result panels are hidden first, so only the one for this call stays visible after
	/// repeated calls. The clip is assigned before Play, so the new sound is the one heard.
	/// </summary>
	public void SetResult(bool isCorrect){
        this.gameObject.SetActive(true);

		this._resultDisplayCorrect.SetActive (false);
		this._resultDisplayIncorrect.SetActive (false);

        if (isCorrect) {
            this._audioComponent.clip = SoundLib.UI.NotificationSound(7);
			this._img.sprite = this._imgCorrect;
			this._resultDisplayCorrect.SetActive(true);
		} else {
            this._audioComponent.clip = SoundLib.UI.NotificationSound(8);
			this._img.sprite = this._imgIncorrect;
			this._resultDisplayIncorrect.SetActive(true);
        }
        this._audioComponent.Play();
    }
	
}
