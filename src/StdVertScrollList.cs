/*
 * Shows up and down arrows on a vertical ScrollRect while the list reaches more than
 * ARROW_INDICATOR_OFFSET past the viewport edge, rechecking on every scroll change.
 */
using UnityEngine;
using UnityEngine.UI;

public class StdVertScrollList : MonoBehaviour
{
    public const int ARROW_INDICATOR_OFFSET = 5;

    [Header("Objects References")]
    [SerializeField] private RectTransform _refScroll;
    [SerializeField] private RectTransform _refList;
    [SerializeField] private Image _refArrowUp;
    [SerializeField] private Image _refArrowDw;

    void Awake()
    {
        GetComponent<ScrollRect>().onValueChanged.AddListener(ScrollRect_OnValueChanged);
    }

    void Start()
    {
        Canvas.ForceUpdateCanvases();
        ScrollRect_OnValueChanged(Vector2.up);
    }

    public void ScrollRect_OnValueChanged(Vector2 value)
    {
        //***POSITION**
        float highP = (_refScroll.rect.height / 2) - _refList.localPosition.y;
        // With viewport height 400, list height 1000 and list y 200, highP is 0, which hides the
        // up arrow, and lowP is -600, which shows the down arrow.
        float lowP = _refScroll.rect.height - (highP + _refList.rect.height);
        //*****ACTIVE STATUS*****
        _refArrowUp.enabled = (highP < -ARROW_INDICATOR_OFFSET);
        _refArrowDw.enabled = (lowP < -ARROW_INDICATOR_OFFSET);
    }
}
