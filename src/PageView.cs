/*
 * Makes a scrolling page list follow a PageControl. Pages and CurrentPage pass straight through to
 * the control, and its PageChanged event drives AutoScrollValue on an AutoScrollList, either
 * snapping or easing over TOTAL_ANIM_TIME. PageLoadContent spreads items into grid pages built
 * from a prefab, then gives the control one caption per page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageView : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<PageView>();

    [Header("Object references")]
    [SerializeField]
    private AutoScrollList _refAslContent;
    [SerializeField]
    private PageControl _refPageControl;

    private Coroutine _animationCoroutine;

    /// <summary>
    /// SetCurrentPage sets this when animate is false, and the next PageChanged clears it and snaps
    /// instead of animating. If CurrentPage rejects the value, no event fires and the flag stays
    /// set for the following change.
    /// </summary>
    private bool _ignoreNextPageChage;

    [Header("Properties")]
    [SerializeField]
    public float TOTAL_ANIM_TIME = 0.8f;

    [SerializeField]
    public int LERP_MODE = 5;

    public string[] Pages
    {
        get { return _refPageControl.Pages; }
        set { _refPageControl.Pages = value; }
    }

    public int CurrentPage
    {
        get { return _refPageControl.CurrentPage; }
        set { _refPageControl.CurrentPage = value; }
    }
    public void SetCurrentPage(int value,bool animate)
    {
        _ignoreNextPageChage = !animate;
        CurrentPage = value;
    }

    private void RefPageControl_PageChanged(int page)
    {
        if (_ignoreNextPageChage)
        {
            _ignoreNextPageChage = false;
            _refAslContent.AutoScrollValue = page;
        }
        else
        {
            // Stops any running animation so two coroutines never write AutoScrollValue at once;
            // exceptions from StopCoroutine are swallowed.
            try { StopCoroutine(_animationCoroutine); }
            catch {/* NADA */}
            _animationCoroutine = StartCoroutine(AnimatedPageChange(page));
        }
    }

    private void Awake()
    {
        _refPageControl.PageChanged += RefPageControl_PageChanged;
    }

    private void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");
        Canvas.ForceUpdateCanvases();
        if (_refAslContent != null)
            _refAslContent.RecalculateListCellSize();
        if (_refAslContent != null)
            _refAslContent.AutoScrollValue = CurrentPage;
        else if (ProjectValues.AllowDebugging)
            Debug.LogWarning(CN + "La información nesesaria no a sido establecida.");
    }

    private IEnumerator AnimatedPageChange(int page)
    {
        // Starts from wherever the scroll currently is, so an interrupted animation continues
        // toward the new page without a jump.
        float _asvO = _refAslContent.AutoScrollValue;
        float _asvD = page;

        float _currentLerpTime = 0;
        do
        {
            yield return null;
            _currentLerpTime += Time.deltaTime;

            // Clamping makes the last step use t = 1, which every easing below maps to 1, so the
            // list ends exactly on the page.
            if (_currentLerpTime > TOTAL_ANIM_TIME)
                _currentLerpTime = TOTAL_ANIM_TIME;

            float t = _currentLerpTime / TOTAL_ANIM_TIME;
            // Mode 1 eases out (sine), 2 eases in (cosine), 3 is quadratic ease-in, 4 smoothstep
            // and 5 smootherstep; any other value is linear. At t = 0.5, mode 3 gives 0.25 and
            // mode 5 gives 0.5.
            switch (LERP_MODE)
            {
                case 1:
                    t = Mathf.Sin(t * Mathf.PI * 0.5f);
                    break;
                case 2:
                    t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                    break;
                case 3:
                    t = t * t;
                    break;
                case 4:
                    t = t * t * (3f - 2f * t);
                    break;
                case 5:
                    t = t * t * t * (t * (6f * t - 15f) + 10f);
                    break;
                default:
                    break;
            }
            _refAslContent.AutoScrollValue = Mathf.Lerp(_asvO, _asvD, t);

        }while(_currentLerpTime < TOTAL_ANIM_TIME);
    }

    public void PageLoadContent<T>(Transform container, GameObject prefPage, int itemsPerRow,List<T> items) where T : MonoBehaviour
    {
        // Each row child of the page prefab holds itemsPerRow cells, so a prefab with 2 rows and 3
        // per row fits 6 items, and the 7th active item opens a second page.
        int maximumItemsPerPage = prefPage.transform.childCount*itemsPerRow;
        int currentItemsRemaining = 0;
        GameObject currentParentPage = null;
        int pageCounter = 0;

        foreach (T subject in items)
        {
            if (subject.isActiveAndEnabled)
            {
                if (currentItemsRemaining == 0)
                {
                    currentParentPage = Instantiate(prefPage,container, false);
                    pageCounter++;
                    currentItemsRemaining = maximumItemsPerPage;
                }
                // The slot index is maximumItemsPerPage minus currentItemsRemaining, so slot 4 of
                // 6 goes to row 4/3 = 1, cell 4%3 = 1. Inactive items are skipped and not moved.
                subject.transform.SetParent(currentParentPage.transform.GetChild((maximumItemsPerPage - currentItemsRemaining)/ itemsPerRow).GetChild((maximumItemsPerPage - currentItemsRemaining) % itemsPerRow), false);
                currentItemsRemaining--;
            }
        }

        container.GetComponentInParent<AutoScrollList>().RecalculateStep(true);

        string[] completePages = new string[pageCounter];
        for (int i = 0; i < completePages.Length; i++)
        {
            completePages[i] = "Página " + (i + 1) + " de " + completePages.Length;
        }
        // With no active items the control gets one empty caption, because Pages rejects an empty
        // array.
        Pages = pageCounter > 0 ? completePages : new[] {string.Empty};
    }
}
