/*
 * Message popup with four possible buttons, one singleton instance and per-call layout changes.
 * The static ShowMessage creates the instance from its prefab on first use and records the text's
 * default bottom margin. Every showing then picks the visible button and moves the text's bottom
 * edge to suit it. An optional height override is undone when an answer arrives. Modal and
 * default-error variants wrap ShowMessage and yield until the user answers.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupMessage : BasePopup
{
    public static readonly string CN = typeof(PopupMessage).Name + ": ";

    public static PopupMessage StaticInstance;

    [Header("Popup Message Object references")]
    [SerializeField]
    private GameObject _refButtonAgree;

    [SerializeField]
    private GameObject _refButtonCancel;

    [SerializeField]
    private GameObject _refButtonClose;

    [SerializeField]
    private GameObject _refButtonCloseApp;

    /// <summary>
    /// Bottom offset of the text area as laid out in the prefab, captured once when the first
    /// instance is created.
    /// </summary>
    private static float _defaultButtonMargin;
    /// <summary>
    /// Bottom offset used when no button is shown, so the text takes the space the button would
    /// occupy.
    /// </summary>
    private static float _noneButtonMargin = 70f;

    public static bool Exists 
    {
        get { return StaticInstance != null; }
    }

    void Awake() {
        StaticInstance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// At most one button is shown: the one matching type. None hides all four.
    /// </summary>
    public void SetButtonType(BasePopup.DialogResult type) {
        _refButtonAgree.SetActive(type == BasePopup.DialogResult.Agree);
        _refButtonCancel.SetActive(type == BasePopup.DialogResult.Cancel);
        _refButtonClose.SetActive(type == BasePopup.DialogResult.Close);
        _refButtonCloseApp.SetActive(type == BasePopup.DialogResult.CloseApp);
    }

    public void ShowMessage(GameObject canvas, string message, BasePopup.DialogResult type)
    {
        SetButtonType(type);
        ShowMessage(canvas, message);
    }

    public static void ShowMessage(GameObject canvas, string message, BasePopup.DialogResult type, EventHandler<ResultEventArgs> onResult, int popupHeight = -1)
    {
        if (!Exists)
        {
            StaticInstance = Instantiate(PrefabLib.Popups.PopupMessage).GetComponent<PopupMessage>();
            // Read before any call has changed the offset, so it holds the prefab's value that
            // later calls restore.
            _defaultButtonMargin = StaticInstance._txtComponent.GetComponent<RectTransform>().offsetMin.y;
        }
            
        StaticInstance.Result += onResult;

        if(popupHeight > 0)
        {
            // Resizes the popup's second child. The previous height is kept in the closure and put
            // back by a Result handler. Example: a child 300 high shown with popupHeight 400
            // becomes 400 and returns to 300 on answer.
            RectTransform rect = StaticInstance.transform.GetChild(1).GetComponent<RectTransform>();
            float oldHeight = rect.sizeDelta.y;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, popupHeight);
            StaticInstance.Result += delegate(object sender, BasePopup.ResultEventArgs e)
            {
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, oldHeight);
            };
        }

        // NOTA: El texto del botón incorporado en este script no tiene un prefab creado por lo tanto
        // se implementa la lógica para que el margen inferior del texto del popup se reacomode.

        RectTransform rtrans = StaticInstance._txtComponent.GetComponent<RectTransform>();
        Vector2 pivot = rtrans.offsetMin;
        // Recomputed on every showing, so a None popup followed by an Agree popup gets the default
        // margin back.
        rtrans.offsetMin = new Vector2(pivot.x, (type == BasePopup.DialogResult.None) ? _noneButtonMargin : _defaultButtonMargin );

        StaticInstance.ShowMessage(canvas, message, type);
    }

    public static void ShowMessage(string message, BasePopup.DialogResult type, EventHandler<ResultEventArgs> onResult = null, int popupHeight = -1)
    {
        ShowMessage(FindObjectOfType<Canvas>().gameObject, message, type, onResult, popupHeight);
    }

    public static IEnumerator ShowMessageModal(string message, BasePopup.DialogResult type, EventHandler<ResultEventArgs> onResult = null, int popupHeight = -1)
    {       
        bool finished = false;
        // The caller's handler runs before finished is set, so it has completed by the time the
        // coroutine resumes.
        ShowMessage(message, type, delegate(object s, BasePopup.ResultEventArgs e){
            if(onResult != null)
                onResult(s, e);
            finished = true;
        }, popupHeight);


        yield return new WaitUntil(() => finished);
    }

    /// <summary>
    /// Shows the popup on the canvas that contains gui, with an Agree button and no handler.
    /// </summary>
    public static void ShowDefaultErrorMessage(EnumErrorTypes error, GameObject gui) {
        ShowMessage(gui.GetComponentInParent<Canvas>().gameObject, AppConstants.GetDefaultErrorMessage(error), BasePopup.DialogResult.Agree, null);
    }

    public static void ShowDefaultErrorMessage(EnumErrorTypes error) {
        ShowMessage(FindObjectOfType<Canvas>().gameObject, AppConstants.GetDefaultErrorMessage(error), BasePopup.DialogResult.Agree, null);
    }

    /// <summary>
    /// Yields until the user acknowledges the error message.
    /// </summary>
    public static IEnumerator ShowDefaultErrorMessageModal(EnumErrorTypes error) {
        bool finished = false;
        ShowMessage(AppConstants.GetDefaultErrorMessage(error), BasePopup.DialogResult.Agree, delegate(object s, BasePopup.ResultEventArgs e){
            finished = true;
        }, -1);

        yield return new WaitUntil(() => finished);
    }

}
