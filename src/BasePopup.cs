/*
 * Base for pop-up dialogs that show a message on a canvas and report how the user answered. A show
 * call moves the popup under the given canvas, sets the text and activates it. A button handler
 * plays a click sound and raises Result with the chosen answer, then calls Close. Close detaches
 * and hides the popup, raises Closed, and then drops every subscriber. Handlers therefore only
 * last for a single showing and must be added again each time the popup is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class BasePopup : MonoBehaviour
{
    /// <summary>
    /// Prefix for debug log lines, built from the type name plus ": ".
    /// </summary>
    private static readonly string CN = typeof(BasePopup).Name + ": ";

    /// <summary>
    /// Answers a dialog can report; the subclasses also reuse these values to pick which buttons
    /// are visible, with None showing no button.
    /// </summary>
    public enum DialogResult
    {
        None,
        Agree,
        Cancel,
        Close,
        CloseApp
    }

    // Eventos y delegados
    public class ResultEventArgs : EventArgs
    {
        public ResultEventArgs(DialogResult ans) { Answer = ans; }
        public DialogResult Answer { get; set; }
    }

    public event EventHandler<ResultEventArgs> Result;

    /// <summary>
    /// Raises Result with the answer; it runs before Close, so handlers still see the popup active
    /// and parented to its canvas.
    /// </summary>
    protected virtual void OnResult(ResultEventArgs e)
    {
        if (Result != null)
            Result(this, e);
    }

    public event EventHandler Closed;

    protected virtual void OnClosed(EventArgs e) {
        if(Closed != null)
            Closed(this, e);
    }

//------- End of fields and methods for events

    [Header("Popup Mode")]
    [SerializeField]
    private bool _amodal = false;

    [SerializeField]
    private GameObject _fullScreenBG;

    [Header("Popup Message")]
    [SerializeField]
    protected Text _txtComponent;

    public string Message
    {
        get { return _txtComponent.text; }
    }

    /// <summary>
    /// Only acts in amodal mode; in modal mode the background keeps whatever active state the
    /// prefab gave it.
    /// </summary>
    protected void Initialize()
    {
        if (_amodal)
            _fullScreenBG.SetActive(false);
    }

    public void ShowMessage(GameObject canvas, string message)
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Mensaje: " + message);

        // Passing false keeps the popup's local position, rotation and scale relative to the
        // canvas instead of preserving its world placement.
        this.transform.SetParent(canvas.transform, false);
        _txtComponent.text = message;
        this.gameObject.SetActive(true);
    }

    public virtual void Agree()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);        
        AnswerDialog(DialogResult.Agree);
    }

    public virtual void Cancel()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);
        AnswerDialog(DialogResult.Cancel);
    }

    public virtual void AnswerClose()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);
        AnswerDialog(DialogResult.Close);
    }

    public virtual void AnswerCloseApp()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);
        AnswerDialog(DialogResult.CloseApp);
    }

    /// <summary>
    /// Result is cleared right after it fires, so a second button press on the same showing cannot
    /// notify the same handlers twice.
    /// </summary>
    private void AnswerDialog(DialogResult ans)
    {
        OnResult(new ResultEventArgs(ans));
        Result = null;

        Close();
    }

    /// <summary>
    /// Order matters: the popup is hidden before Closed fires, and both events are cleared
    /// afterwards, so a handler can re-show the popup and subscribe again without being wiped out.
    /// </summary>
    public void Close()
    {
        this.transform.SetParent(null, false);
        this.gameObject.SetActive(false);
        OnClosed(EventArgs.Empty);
        Closed = null;
        Result = null;
    }

}
