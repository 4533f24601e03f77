/*
 * Base list entry for one contest: it shows the contest's name and reports clicks on its own
 * Button through the Clicked event, which carries the contest. Awake hooks the button and Start
 * calls the virtual RefreshUI, which subclasses extend, so Contest must be assigned between
 * instantiation and Start.
 */
using System;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

/// <seealso cref="UnityEngine.MonoBehaviour" />
public class ContestElement : MonoBehaviour
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<ContestElement>();

    #region Objects References

    [Header("Objects References")]

    [SerializeField]
    protected Image _refImgTodayIcon;
    [SerializeField]
    protected Text _refTitle;
    [SerializeField]
    protected GameObject _refContent;
    [SerializeField]
    protected Text _refMsg;

    #endregion

    #region Properties

    public Contest_BE Contest { get; set; }

    #endregion

    public event Action<Contest_BE> Clicked;

    #region Mono

    protected void Awake()
    {
        var btnMain = GetComponent<Button>();
        // Without a Button on the same object, clicks are never reported.
        if (btnMain != null)
        {
            btnMain.onClick.AddListener(OnClicked);
        }
    }

    protected void Start()
    {
        RefreshUI();
    }

    #endregion

    #region UI Update

    protected virtual void RefreshUI()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "RefreshUI");

        // Nothing is drawn until a contest is assigned.
        if (Contest == null) return;

        _refTitle.text = Contest.name ;
    }

    #endregion

    #region Event Management
    public void SetTitle(string text)
    {
        _refTitle.text = text;
    }

    protected void OnClicked()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "OnClicked");

        PersistentSFX.PlayStandardButtonSfx();

        // Listeners receive the current Contest, which is null if none was set.
        if (Clicked != null)
        {
            Clicked(Contest);
        }
    }

    #endregion
}
