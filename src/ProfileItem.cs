/*
 * One entry in the profile list that shows a profile's name, gold, medal, avatar and online state,
 * and logs that profile in when clicked. SetValues stores the data and redraws the entry. Click
 * relies on SetValues having been called first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DRAVIVIA;

public class ProfileItem : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ProfileItem>();

    [Header("Object references")]
    [SerializeField]
    private Text _refTxtName = null;
    [SerializeField]
    private Text _refTxtGold = null;
    [SerializeField]
    private Image _refImgAvatar = null;
    [SerializeField]
    private Image _refImgMedal = null;
    [SerializeField]
    private Image _refImgMode = null;
    [SerializeField]
    private Text _refTxtMode = null;

    [Header("Object references")]
    [SerializeField]
    private Color _colorOnLine;
    [SerializeField]
    private Color _colorOffLine;

    /// <summary>
    /// Stored by SetValues and read only by RefreshUI.
    /// </summary>
    private bool _adventureComplete;
    private bool _unpluggedMode;

    public Profile_BE Profile { get; protected set; }

    public void SetValues(Profile_BE profile, bool adventureComplete, bool unpluggedMode = false)
    {
        Profile = profile;
        _adventureComplete = adventureComplete;
        _unpluggedMode = unpluggedMode;
        RefreshUI();
    }

    public void Click()
    {
        PersistentSFX.PlayStandardButtonSfx();

        if (ProjectValues.AllowDebugging) Debug.Log("Iniciando con Usuario: " + Profile.ToString());

        // LogIn runs as a coroutine, and the scene changes to the main menu only from its
        // completion callback.
        StartCoroutine(ComSessionValues.LogIn(Profile, () =>
        {
            ComSceneSwitch.GoMainMenuScene();
        }));
    }

    private void RefreshUI()
    {
        // Forces a layout pass before any fields and positions are changed.
        Canvas.ForceUpdateCanvases();

        if(ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");

        if (Profile != null)
        {
            _refTxtName.text = Profile.name + " " + Profile.last_name;

            // Unplugged mode moves the name and the gold container to fixed local positions and
            // hides the online indicator; the indicator's colors and text are still set below.
            if (_unpluggedMode)
            {
                _refTxtName.GetComponent<RectTransform>().localPosition = new Vector3(62, 145, 0);
                _refTxtGold.gameObject.transform.parent.GetComponent<RectTransform>().localPosition = new Vector3(50, 35, 0);
                _refImgMode.enabled = false;
                _refTxtMode.enabled = false;
            }

            _refTxtGold.text = Profile.gold.ToString();
            _refImgMedal.enabled = _adventureComplete;
            // Online and offline profiles differ only in the serialized colors and the label text.
            _refImgMode.color = Profile.IsOnline ? _colorOnLine : _colorOffLine;
            _refTxtMode.color = Profile.IsOnline ? _colorOnLine : _colorOffLine;
            _refTxtMode.text = Profile.IsOnline ? "PERFIL CON ACCESO A INTERNET" : "PERFIL SIN ACCESO A INTERNET";
            _refImgAvatar.sprite = SpriteLib.Profile.GetProfileAvatar(Profile.Gender);
        }
        else
        {
            // A null profile leaves the UI as it is and only logs a warning.
            if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "La información nesesaria no a sido establecida.");
        }
    }
}
