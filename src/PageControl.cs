/*
 * Drives a pager made of four buttons and a caption, found by fixed child positions. It keeps the
 * current index inside the Pages array and raises PageChanged whenever CurrentPage is set to a
 * valid index. The button handlers only move the index through the CurrentPage setter. That setter
 * redraws the caption and button states before notifying listeners, so PageView and other
 * subscribers see a UI that already matches the new page. ExecuteInEditMode makes Awake and Start
 * also run in the editor.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class PageControl : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<PageControl>();

    public event Action<int> PageChanged;

    protected void OnPageChanged(int currentPage)
    {
        if (PageChanged != null)
            PageChanged(currentPage);
    }

    private Text _refTxtCaption;
    private Button _refBtnSmallJumpLf;
    private Button _refBtnLimitJumpLf;
    private Button _refBtnSmallJumpRg;
    private Button _refBtnLimitJumpRg;

    [SerializeField]
    public bool ShowLimitJump;

    private int _currentPage;
    /// <summary>
    /// Null or empty arrays are rejected. If the current index is past the end of the new array, it
    /// is clamped to the last page through CurrentPage, which also raises PageChanged; for example,
    /// page 4 with 3 new pages becomes page 2. Otherwise only the UI is redrawn and no event fires.
    /// </summary>
    public string[] Pages
    {
        get { return _pages; }
        set
        {
            if (value != null && value.Length > 0)
            {
                _pages = value;
                if (_currentPage >= value.Length)
                    CurrentPage = value.Length - 1;
                else
                    RefreshUI();
            }
            else if(ProjectValues.AllowDebugging)
                Debug.LogError(CN + "No puede establecer una arreglo nulo o vacio como paginas, operación cancelada.");
        }
    }

    public int CurrentPage
    {
        get { return _currentPage; }
        set
        {
            // Setting the same valid index again still redraws and raises PageChanged.
            if (value >= 0 && value < _pages.Length)
            {
                _currentPage = value;
                RefreshUI();
                OnPageChanged(_currentPage);
            }
            else if (ProjectValues.AllowDebugging)
                Debug.LogError(CN + "No puede establecer una pagina fuera del rango de paginas, operación cancelada.");

        }
    }
    /// <summary>
    /// Starts as one empty page so index 0 is valid before Pages is set.
    /// </summary>
    private string[] _pages = {string.Empty};

    private void RefBtnLimitJumpLf_OnClick()
    {
        if (_currentPage > 0)
            CurrentPage = 0;
        else if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Limite inferior alcansado.");
    }

    private void RefBtnSmallJumpLf_OnClick()
    {
        if (_currentPage > 0)
            CurrentPage--;
        else if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Limite inferior alcansado.");
    }

    private void RefBtnLimitJumpRg_OnClick()
    {
        if (_currentPage < _pages.Length - 1)
            CurrentPage = _pages.Length - 1;
        else if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Limite suiperior alcansado.");
    }

    private void RefBtnSmallJumpRg_OnClick()
    {
        if (_currentPage < _pages.Length - 1)
            CurrentPage++;
        else if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Limite suiperior alcansado.");
    }

    private void Awake()
    {
        // Child 0 must hold the jump-to-first and step-back buttons, child 1 the caption Text, and
        // child 2 the jump-to-last and step-forward buttons, in that order.
        _refBtnLimitJumpLf = transform.GetChild(0).GetChild(0).GetComponent<Button>();
        _refBtnSmallJumpLf = transform.GetChild(0).GetChild(1).GetComponent<Button>();
        _refTxtCaption = transform.GetChild(1).GetChild(0).GetComponent<Text>();
        _refBtnLimitJumpRg = transform.GetChild(2).GetChild(0).GetComponent<Button>();
        _refBtnSmallJumpRg = transform.GetChild(2).GetChild(1).GetComponent<Button>();

        _refBtnLimitJumpLf.onClick.AddListener(RefBtnLimitJumpLf_OnClick);
        _refBtnSmallJumpLf.onClick.AddListener(RefBtnSmallJumpLf_OnClick);
        _refBtnLimitJumpRg.onClick.AddListener(RefBtnLimitJumpRg_OnClick);
        _refBtnSmallJumpRg.onClick.AddListener(RefBtnSmallJumpRg_OnClick);
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        RefreshUI();
    }

    public void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");
        if (_refTxtCaption != null)
        {
            _refTxtCaption.text = _pages[_currentPage];
            // With 3 pages on page 0, both left buttons are disabled and both right ones enabled;
            // on page 2 it is the reverse. When ShowLimitJump is false, the limit buttons are
            // hidden entirely.
            _refBtnLimitJumpLf.interactable =  _refBtnSmallJumpLf.interactable = _currentPage != 0;
            _refBtnLimitJumpRg.interactable = _refBtnSmallJumpRg.interactable =  _currentPage < _pages.Length - 1;
            _refBtnLimitJumpLf.gameObject.SetActive(ShowLimitJump);
            _refBtnLimitJumpRg.gameObject.SetActive(ShowLimitJump);
        }
        else if (ProjectValues.AllowDebugging)
            Debug.LogWarning(CN + "La información nesesaria no a sido establecida.");
    }
}
