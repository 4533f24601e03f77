/*
 * Shows and flips the background music setting with one button. Awake subscribes OnClick and loads
 * the current BackgroundMusic.AllowBackgroundMusic value. Each click inverts the value and writes
 * it back, and the property setter swaps the sprite between the on and off images.
 */
using UnityEngine;


public class ButtonToggleSound : MonoBehaviour
{
    #region Object references

    [Header("Object references")]
    [SerializeField]
    private UnityEngine.UI.Image _refImage;

    [Header("Prefabs references")]
    [SerializeField]
    private Sprite _refSoundOn;

    [SerializeField]
    private Sprite _refSoundOff;

    #endregion Object references

    #region Private content

    private bool _toggleMusic = true;

    #endregion Private content

    #region Exposed properties

    public bool ToggleMusic
    {
        get { return _toggleMusic; }

        // The setter is private and refreshes the UI, so the sprite always matches the stored
        // value after each change.
        private set
        {
            _toggleMusic = value;
            RefreshUI();
        }
    }

    #endregion Exposed properties

    public void OnClick()
    {
        PersistentSFX.PlayStandardButtonSfx();
        ToggleMusic = !ToggleMusic;

        BackgroundMusic.AllowBackgroundMusic = ToggleMusic;
    }

    #region UI

    private void Awake()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
        ToggleMusic = BackgroundMusic.AllowBackgroundMusic;
    }

    public void RefreshUI()
    {
        _refImage.sprite = _toggleMusic ? _refSoundOn : _refSoundOff;
    }

    #endregion UI
}
