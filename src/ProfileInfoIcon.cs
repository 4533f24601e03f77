/*
 * Shows a small profile badge with name, gold, a gender-based avatar and an online indicator, and
 * raises a Click event when its Button is pressed. Assigning Profile redraws the badge through
 * RefreshUI. Awake wires the Button to OnClick, which plays the button sound before it notifies
 * subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class ProfileInfoIcon : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ProfileInfoIcon>();

    #region Object references

    [Header("Object references")]
    [SerializeField]
    private Text _refName;
    [SerializeField]
    private Image _refAvatar;
    [SerializeField]
    private Text _refGold;
    [SerializeField]
    private Image _refMode;

    [Header("Prefab references")]
    [SerializeField]
    private Sprite _refAvatarMale;
    [SerializeField]
    private Sprite _refAvatarFemale;

    #endregion Object references

    #region Private Variables

    private DRAVIVIA.Profile_BE _profile;

    #endregion Private Variables

    #region Exposed properties

    public DRAVIVIA.Profile_BE Profile
    {
        get { return _profile; }
        set
        {
            _profile = value;
            RefreshUI();
        }
    }

    #endregion Exposed properties

    #region Events

    /// <summary>
    /// Raised on each press. OnClick checks for subscribers first, so a press with no subscribers
    /// only plays the sound.
    /// </summary>
    public event Action Click;

    #endregion Events

    #region Actions

    private void OnClick()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "OnClick");

        PersistentSFX.PlayStandardButtonSfx();

        if (Click != null)
            Click();
    }

    #endregion Actions

    #region UI display methods

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");

        if (Profile != null)
        {
            _refName.text = Profile.name;
            // Only the exact strings F and M select an avatar; any other value, including
            // lowercase letters or null, clears the sprite.
            _refAvatar.sprite = (Profile.gender == "F") ?
                _refAvatarFemale
                : (Profile.gender == "M") ?
                    _refAvatarMale
                    : null;
            _refGold.text = Profile.gold.ToString();
            if (ProjectValues.UnpluggedMode)
            {
                _refMode.gameObject.SetActive(false);
            }
            else
            {
                // Unplugged mode hides the indicator; otherwise green marks an online profile and
                // red an offline one.
                _refMode.color = Profile.IsOnline ? Color.green : Color.red;
            }
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La información de perfil no a sido establecida.");
        }
    }

    #endregion UI display methods
}
