/*
 * Fills the player avatar from the session profile at start, choosing the girl or boy sprite by
 * gender and showing the profile name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarChild : MonoBehaviour {

    [SerializeField]
    public Image _imgAvatarChild;
	[SerializeField]
    private Text _labelName;
    [SerializeField]
    private Sprite _spGirl;
    [SerializeField]
    private Sprite _spBoy;
    // Use this for initialization
	void Start () {

        // A null profile or a gender other than "F" or "M" keeps the Image's existing sprite, and
        // a null profile also leaves the name label unchanged.
        if (SessionValues.CurrentUserInfo.Profile!=null && SessionValues.CurrentUserInfo.Profile.gender=="F") {
            _imgAvatarChild.sprite = _spGirl;
		} else if(SessionValues.CurrentUserInfo.Profile!=null && SessionValues.CurrentUserInfo.Profile.gender=="M") {
            _imgAvatarChild.sprite = _spBoy;
		}
		if (SessionValues.CurrentUserInfo.Profile != null) {
			_labelName.text = SessionValues.CurrentUserInfo.Profile.name;
		}

	}
}
