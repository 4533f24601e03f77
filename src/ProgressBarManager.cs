/*
 * Draws a themed progress bar by stretching a foreground RectTransform between a measured empty
 * width and a full width. It can also animate toward a target value one step per frame. Widths are
 * measured in Start, and RefreshUI measures them on demand if Theme is set first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
public class ProgressBarManager : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ProgressBarManager>();

    private AppConstants.EnumSubjects2017 _theme;

    public AppConstants.EnumSubjects2017 Theme
    {
        get { return _theme; }
        set
        {
            _theme = value;
            RefreshUI();
        }
    }

    //Value between ]0;1]
    private float _progressStep = 0.02f;
    public float ProgressStep
    {
        get { return _progressStep; }
        set
        {
            if (value > 0f && value <= 1f)
                _progressStep = value;
            else throw new ArgumentOutOfRangeException("El valor debe estar entre ]0;1]");
        }
    }

    public float ProgressValue { get; set; }

    public bool IsAnimating { get; private set; }

    [Header("Object references")]
    [SerializeField] private RectTransform _refForegroundTransform;
    [SerializeField] private RectTransform _refBackgroundTransform;

    [Header("Prefab references")]
    [SerializeField] private GameObject _refSubjectItem;

    private float _widthAtEmpty;
    private float _widthAtFull;

    void Start()
    {
        Canvas.ForceUpdateCanvases();
        _widthAtEmpty = _refForegroundTransform.sizeDelta.x;
        // Full width is the background width minus the foreground's left offset taken twice, so
        // the bar keeps equal margins at both ends.
        _widthAtFull = _refBackgroundTransform.rect.width - _refForegroundTransform.anchoredPosition.x*2;
    }

    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");

        _refForegroundTransform.GetComponent<Image>().sprite = SpriteLib.Training.GetThemeBar(_theme);

        // A full width of 0 means Start has not measured yet.
        if (_widthAtFull == 0f)
            Start();
        RefreshValue();
    }

    public void RefreshValue()
    {
        // ProgressValue maps linearly onto width: with empty 20, full 220 and value 0.5, the width
        // is 120.
        float newWidth = (_widthAtFull - _widthAtEmpty)*ProgressValue + _widthAtEmpty;
        _refForegroundTransform.sizeDelta = new Vector2(newWidth, _refForegroundTransform.sizeDelta.y);
    }

    public void AsyncAnimatedSetProgress(float progress)
    {
        // Coroutines cannot start on an inactive object, so in that case the value is stored
        // without redrawing. StopAllCoroutines cancels any earlier animation first.
        if (gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            IsAnimating = true;
            StartCoroutine(AsyncChangeProgress(progress));
        }
        else ProgressValue = progress;
    }

    IEnumerator AsyncChangeProgress(float finalProgress)
    {
        while (ProgressValue != finalProgress)
        {
            float newProgress;
            // Each step is clamped to the target so the != loop ends; going from 0.95 to 1 with
            // step 0.02 gives 0.97, 0.99, then 1.
            if (ProgressValue < finalProgress)
                newProgress = ProgressValue + _progressStep > finalProgress
                                ? finalProgress
                                : ProgressValue + _progressStep;
            else
                newProgress = ProgressValue - _progressStep < finalProgress
                                ? finalProgress
                                : ProgressValue - _progressStep;
            ProgressValue = newProgress;
            RefreshValue();
            yield return new WaitForEndOfFrame();
        }

        IsAnimating = false;
    }
}
