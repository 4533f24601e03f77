/*
 * Progress popup with a progress bar and optional Agree or Cancel button, kept as one static
 * instance. Progress either animates the bar toward a value or sets it directly and refreshes it,
 * depending on AnimateProgress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupProgress : BasePopup
{
    public static PopupProgress StaticInstance;
    
    [Header("Popup Message Object references")]
    [SerializeField]
    private GameObject _refButtonAgree;
    
    [SerializeField]
    private GameObject _refButtonCancel;

    [SerializeField]
    private ProgressBarManager _refProgressBar;
    
//------------ - - - - - - - - -       

    public static bool Exists 
    {
        get { return StaticInstance != null; }
    }

    /// <summary>
    /// Registers the instance, hides it until shown, and sets the bar's step before any Progress
    /// update.
    /// </summary>
    void Awake() {
        StaticInstance = this;
        gameObject.SetActive(false);
        _refProgressBar.ProgressStep = 0.1f;
    }

    public bool AnimateProgress { get; set; }

    /// <summary>
    /// The getter reads the bar's current value, so during an animation it may still differ from
    /// the last value assigned.
    /// </summary>
    public float Progress 
    { 
        get { return _refProgressBar.ProgressValue; }
        set 
        { 
            if(AnimateProgress)
                _refProgressBar.AsyncAnimatedSetProgress(value);
            else
            {
                _refProgressBar.ProgressValue = value; 
                _refProgressBar.RefreshValue();
            }
        }
    }

    /// <summary>
    /// This prefab has only two buttons, so Close, CloseApp and None all hide both.
    /// </summary>
    public void SetButtonType(BasePopup.DialogResult type) {
        _refButtonAgree.SetActive(type == DialogResult.Agree);
        _refButtonCancel.SetActive(type == DialogResult.Cancel);
    }

    public void ShowMessage(GameObject canvas, string message, BasePopup.DialogResult type)
    {
        SetButtonType(type);
        ShowMessage(canvas, message);
    }

    public static void ShowMessage(GameObject canvas, string message, BasePopup.DialogResult type, EventHandler<ResultEventArgs> onResult)
    {
        if (!Exists)
            StaticInstance = Instantiate(PrefabLib.Popups.PopupProgress).GetComponent<PopupProgress>();

        // A null handler is skipped, which lets the short overload show the popup without
        // subscribing.
        if(onResult != null)
            StaticInstance.Result += onResult;

        StaticInstance.ShowMessage(canvas, message, type);
    }

    public static void ShowMessage(string message, BasePopup.DialogResult type)
    {
        ShowMessage(FindObjectOfType<Canvas>().gameObject, message, type, null);
    }

}
