/*
 * Toggles a card button between usable and unusable: SetActive and SetInactive set its
 * interactable flag and swap to the matching sprite together.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CardButtonDisplay : MonoBehaviour {
    [SerializeField] private Button _btnComponent;
    [SerializeField] private Image _imgComponent;

    [SerializeField] private Sprite _buttonActive;
    [SerializeField] private Sprite _buttonInactive;

    public void SetActive() {
        _btnComponent.interactable = true;
        _imgComponent.sprite = _buttonActive;
    }

    public void SetInactive() {
        _btnComponent.interactable = false;
        _imgComponent.sprite = _buttonInactive;
    }
}
