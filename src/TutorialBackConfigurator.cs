/*
 * Builds a dimming overlay for one tutorial step at a time. For a step id it clones a dark
 * template image into pieces that cover everything except one or more target UI rects, and it can
 * add a chain of three arrow images pointing at a target. Every clone is parented to this object
 * and tracked in a list, so the next step destroys them first; target objects switched on for a
 * step are switched off again at that point. All geometry treats RectTransform offsets as
 * positions in a space from (0,0) to the size read by initializeSize, which must run before any
 * step is set. For several targets, the rects are sorted top-down and the space around, between
 * and beside them is filled in three passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TutorialBackConfigurator : MonoBehaviour
{
    /// <summary>
    /// Each dark piece and each arrow is a fresh Instantiate of one of these templates, placed
    /// under this transform.
    /// </summary>
    [Header ("Template References")]
    [SerializeField]
    GameObject _refImgBack;
    [SerializeField]
    GameObject _refImgTutorialArrow;

    /// <summary>
    /// Targets of the highlights: the offsets of their RectTransforms mark the uncovered holes, and
    /// most steps also switch the GameObjects on through ShowElements.
    /// </summary>
    [Header("Highlight Object References")]
    [SerializeField]
    Transform _refBtnEndTurn;
    [SerializeField]
    Transform _refBtnBattle;

    [SerializeField]
    Transform _refImgLifeBarAI;
    [SerializeField]
    Transform _refImgTableSecondCol;
    [SerializeField]
    Transform _refImgGraveyardPlayer;
    [SerializeField]
    Transform _refImgGraveyardAI;
    [SerializeField]
    Transform _refImgTablePlayer;
    [SerializeField]
    Transform _refImgTableAI;
    [SerializeField]
    Transform _refImgHandPlayer;
    [SerializeField]
    Transform _refImgPlayerCard1;
    [SerializeField]
    Transform _refImgPlayerCard2;
    [SerializeField]
    Transform _refImgPlayerCard3;
    [SerializeField]
    Transform _refImgPlayerCard4;
    [SerializeField]
    Transform _refImgPlayerCard5;
    [SerializeField]
    Transform _refImgHandAI;
    [SerializeField]
    Transform _refImgAIFieldCard1;
    [SerializeField]
    Transform _refImgDeckPlayer;

    [SerializeField]
    Transform _refImgCardInfo;
    [SerializeField]
    Transform _refImgCardInfoAttack;
    [SerializeField]
    Transform _refImgCardTitle;
    [SerializeField]
    Transform _refImgCardDescription;
    [SerializeField]
    Transform _refImgCardSummonBtn;
    [SerializeField]
    Transform _refImgFieldColumn;
    [SerializeField]
    Transform _refImgMPPlayer;


    /// <summary>
    /// Width and height of this object's rect, as read by initializeSize; they form the far corner
    /// of every full-screen strip and stay 0 until that call.
    /// </summary>
    RectTransform rectTransform;
    float WIDTH;
    float HEIGHT;

    /// <summary>
    /// Every dark piece created for the current step, kept so ClearBackground can destroy them
    /// before the next layout is built.
    /// </summary>
    List<RectTransform> darkRects;
    /// <summary>
    /// Every arrow clone for the current step, destroyed by ClearBackground in the same way.
    /// </summary>
    List<RectTransform> arrows;

    /// <summary>
    /// Targets switched on by ShowElements for the current step; HideElements turns them off and
    /// empties the list.
    /// </summary>
    List<GameObject> activeObjs;
    /// <summary>
    /// Looked up only in step 33, then reused by step 34.
    /// </summary>
    TutorialGuideDisplay tutorialGuide;

    [Header("Arrow properties")]
    [SerializeField]
    private float arrowMarginPercentage = 0.3f;
    /// <summary>
    /// Step in size along the arrow's base (sizeDelta.y) between the three chained arrows; 0.2
    /// gives 0.8, 1.0 and 1.2 times the template.
    /// </summary>
    [SerializeField]
    private float baseScaleFactor = 0.2f;
    /// <summary>
    /// Same step applied along sizeDelta.x, which DrawArrow treats as the arrow's height.
    /// </summary>
    [SerializeField]
    private float heightScaleFactor = 0.2f;
    /// <summary>
    /// The direction an arrow points: a RIGHT arrow sits to the left of its target, a DOWN arrow
    /// above it, and so on.
    /// </summary>
    private enum Orientation {LEFT, RIGHT, UP, DOWN};

    /// <summary>
    /// The lists are created here, and every other method assumes they exist.
    /// </summary>
    void Awake ()
    {
        darkRects = new List<RectTransform>();
        arrows = new List<RectTransform>();
        activeObjs = new List<GameObject>();
    }
    /// <summary>
    /// Must be called before SetTutorialId, or the screen-edge strips are built against a 0 by 0
    /// screen.
    /// </summary>
    public void initializeSize()
    {
        // Forces layout so the rect read below reflects the current canvas size and not a stale
        // one.
        Canvas.ForceUpdateCanvases();
        RectTransform rt = GetComponent<RectTransform>();
        WIDTH = rt.rect.width;
        HEIGHT = rt.rect.height;
    }
    /// <summary>
    /// Deactivates everything ShowElements turned on for the previous step.
    /// </summary>
    void HideElements()
    {
        activeObjs.ForEach(obj => obj.SetActive(false));
        activeObjs.Clear();
    }
    /// <summary>
    /// New objects are appended, so a second call in the same step re-activates the earlier ones
    /// too; all of them are hidden together on the next step.
    /// </summary>
    void ShowElements(params GameObject[] objects)
    {
        activeObjs.AddRange(objects);
        activeObjs.ForEach(obj => obj.SetActive(true));
    }

    /// <summary>
    /// Rebuilds the overlay for one step id: removes old pieces, then uses RoundOne for a single
    /// hole, HighlightAreas for several, DrawArrows for pointers and ShowElements for the objects
    /// to reveal. Ids with no case, and 18, leave the screen uncovered.
    /// </summary>
    public void SetTutorialId(int screenId)
    {
        // Clearing and hiding come first so pieces from the previous step never overlap the new
        // layout.
        ClearBackground();
        HideElements();
        Vector2 scrMin = new Vector2(0, 0);
        Vector2 scrMax = new Vector2(WIDTH, HEIGHT);
        // Each case picks the hole, the arrow target and the revealed objects separately, so they
        // can differ: steps 14 and 15 open the card info area but point at its attack part, and
        // step 26 opens the AI table but points at one card on it.
        switch (screenId)
        {
            case 18:
                break;
            // These steps darken the whole screen with one piece and open no hole.
            case 1:
            case 2:
            case 3:
            case 27:
            case 28:
                RoundNone(scrMin, scrMax);
                break;
            case 4:
            case 5:
            case 6:
                RoundOne(_refImgMPPlayer.gameObject, scrMin, scrMax);
                DrawArrows(_refImgMPPlayer.gameObject, Orientation.RIGHT);
                ShowElements(_refImgMPPlayer.gameObject);
                break;
            case 7:
            case 30:
                RoundOne(_refBtnBattle.gameObject, scrMin, scrMax);
                DrawArrows(_refBtnBattle.gameObject, Orientation.UP);
                ShowElements(_refBtnBattle.gameObject);
                break;
            case 8:
                RoundOne(_refImgDeckPlayer.gameObject, scrMin, scrMax);
                DrawArrows(_refImgDeckPlayer.gameObject, Orientation.DOWN);
                ShowElements(_refImgDeckPlayer.gameObject);
                break;
            // Hole only: the battle button is neither switched on nor pointed at.
            case 22:
                RoundOne(_refBtnBattle.gameObject, scrMin, scrMax);
                break;
            case 29:
                RoundOne(_refBtnBattle.gameObject, scrMin, scrMax);
                ShowElements(_refBtnBattle.gameObject);
                break;
            case 13:
                RoundOne(_refImgCardInfo.gameObject, scrMin, scrMax);
                ShowElements(_refImgCardInfo.gameObject);
                break;
            case 14:
            case 15:
                RoundOne(_refImgCardInfo.gameObject, scrMin, scrMax);
                DrawArrows(_refImgCardInfoAttack.gameObject, Orientation.RIGHT);
                DrawArrows(_refImgCardInfoAttack.gameObject, Orientation.LEFT);
                ShowElements(_refImgCardInfo.gameObject);
                break;
            case 17:
                RoundOne(_refImgCardSummonBtn.gameObject, scrMin, scrMax);
                DrawArrows(_refImgCardSummonBtn.gameObject, Orientation.RIGHT);
                ShowElements(_refImgCardSummonBtn.gameObject);
                break;
            case 21:
                RoundOne(_refImgTablePlayer.gameObject, scrMin, scrMax);
                ShowElements(_refImgTablePlayer.gameObject);
                break;
            case 23:
            case 35:
            case 36:
                RoundOne(_refBtnEndTurn.gameObject, scrMin, scrMax);
                DrawArrows(_refBtnEndTurn.gameObject, Orientation.UP);
                ShowElements(_refBtnEndTurn.gameObject);
                break;
            case 24:
                RoundOne(_refImgHandAI.gameObject, scrMin, scrMax);
                DrawArrows(_refImgHandAI.gameObject, Orientation.UP);
                ShowElements(_refImgHandAI.gameObject);
                break;
            case 25:
                RoundOne(_refImgTableAI.gameObject, scrMin, scrMax);
                DrawArrows(_refImgTableAI.gameObject, Orientation.UP);
                ShowElements(_refImgTableAI.gameObject);
                break;
            case 26:
                RoundOne(_refImgTableAI.gameObject, scrMin, scrMax);
                DrawArrows(_refImgAIFieldCard1.gameObject, Orientation.UP);
                ShowElements(_refImgTableAI.gameObject);
                break;
            // Sets the AI health bar to empty and its text to 0 before pointing at it; the parent
            // lookup is stored for step 34.
            case 33:
                tutorialGuide = GetComponentInParent<TutorialGuideDisplay>();
                tutorialGuide.RefAIHealthBarImage.fillAmount = 0;
                tutorialGuide.RefAIHealthText.text = 0.ToString();
                RoundOne(_refImgLifeBarAI.gameObject, scrMin, scrMax);
                DrawArrows(_refImgLifeBarAI.gameObject, Orientation.RIGHT);
                ShowElements(_refImgLifeBarAI.gameObject);
                break;
            // Restores the AI health bar to full and 20, using the tutorialGuide stored in step
            // 33, so step 33 must have run on this component first.
            case 34:
                tutorialGuide.RefAIHealthBarImage.fillAmount = 1;
                tutorialGuide.RefAIHealthText.text = 20.ToString();
                RoundOne(_refBtnBattle.gameObject, scrMin, scrMax);
                DrawArrows(_refBtnBattle.gameObject, Orientation.UP);
                ShowElements(_refBtnBattle.gameObject);
                break;
            // Several holes at once go through HighlightAreas, which fills the dark space between
            // the cards instead of one box around all of them.
            case 9:
                HighlightAreas(
                    _refImgPlayerCard1.gameObject,
                    _refImgPlayerCard2.gameObject,
                    _refImgPlayerCard3.gameObject,
                    _refImgPlayerCard4.gameObject,
                    _refImgPlayerCard5.gameObject
                    );
                ShowElements(
                    _refImgPlayerCard1.gameObject,
                    _refImgPlayerCard2.gameObject,
                    _refImgPlayerCard3.gameObject,
                    _refImgPlayerCard4.gameObject,
                    _refImgPlayerCard5.gameObject
                    );
                break;
            case 10:
                HighlightAreas(
                    _refImgPlayerCard1.gameObject,
                    _refImgPlayerCard2.gameObject,
                    _refImgPlayerCard3.gameObject,
                    _refImgPlayerCard4.gameObject,
                    _refImgPlayerCard5.gameObject,
                    _refBtnBattle.gameObject
                    );
                DrawArrows(_refBtnBattle.gameObject, Orientation.UP);
                ShowElements(
                    _refImgPlayerCard1.gameObject,
                    _refImgPlayerCard2.gameObject,
                    _refImgPlayerCard3.gameObject,
                    _refImgPlayerCard4.gameObject,
                    _refImgPlayerCard5.gameObject,
                    _refBtnBattle.gameObject
                    );
                break;
            case 11:
            case 12:
            case 19:
            case 20:
                HighlightAreas(
                    _refImgPlayerCard1.gameObject,
                    _refImgPlayerCard2.gameObject,
                    _refImgPlayerCard3.gameObject,
                    _refImgPlayerCard4.gameObject,
                    _refImgPlayerCard5.gameObject,
                    _refBtnBattle.gameObject
                    );
                ShowElements(
                    _refImgPlayerCard1.gameObject,
                    _refImgPlayerCard2.gameObject,
                    _refImgPlayerCard3.gameObject,
                    _refImgPlayerCard4.gameObject,
                    _refImgPlayerCard5.gameObject,
                    _refBtnBattle.gameObject
                    );
                break;
            case 16:
                HighlightAreas(
                    _refImgCardInfo.gameObject,
                    _refImgCardTitle.gameObject,
                    _refImgCardDescription.gameObject
                    );
                ShowElements(_refImgCardInfo.gameObject, _refImgCardTitle.gameObject, _refImgCardDescription.gameObject);
                break;
            case 31:
                HighlightAreas(
                    _refImgGraveyardAI.gameObject,
                    _refImgGraveyardPlayer.gameObject
                );
                DrawArrows(_refImgGraveyardAI.gameObject, Orientation.LEFT);
                DrawArrows(_refImgGraveyardPlayer.gameObject, Orientation.LEFT);
                ShowElements(_refImgGraveyardAI.gameObject, _refImgGraveyardPlayer.gameObject);
                break;
            case 32:
                HighlightAreas(
                    _refImgFieldColumn.gameObject,
                    _refImgLifeBarAI.gameObject
                );
                DrawArrows(_refImgLifeBarAI.gameObject, Orientation.RIGHT);
                ShowElements(_refImgFieldColumn.gameObject, _refImgLifeBarAI.gameObject);
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Destroy removes the GameObjects at the end of the frame, while the lists are emptied at
    /// once, so new pieces can be tracked right away.
    /// </summary>
    void ClearBackground()
    {
        darkRects.ForEach(x => Destroy(x.gameObject));
        darkRects.Clear();
        arrows.ForEach(x => Destroy(x.gameObject));
        arrows.Clear();
    }
    /// <summary>
    /// Chains three arrows: the first is placed against the target at the smaller scale, the second
    /// against the first at full size, and the third against the second at the larger size, so the
    /// arrows grow as they move away from the target.
    /// </summary>
    void DrawArrows(GameObject target, Orientation orientation)
    {
        RectTransform rt;
        RectTransform t2;
        // Only the second and third arrows stand next to another arrow, which is turned a quarter
        // turn when vertical; the flag lets the offset code take that turn into account. The first
        // target is never a triangle, so it gets the default false.
        bool up = orientation == Orientation.DOWN || orientation == Orientation.UP; 

        t2 = DrawArrow(target.GetComponent<RectTransform>(), orientation, 1 - baseScaleFactor, 1 - heightScaleFactor);
        rt = DrawArrow(t2, orientation, 1, 1, up);
        DrawArrow(rt, orientation, 1 + baseScaleFactor, 1 + heightScaleFactor, up);

    }
    /// <summary>
    /// Clones the arrow template, scales its sizeDelta (x by heightScale, y by baseScale),
    /// positions it beside targetRect for the given direction and returns it so the next arrow can
    /// be placed against it.
    /// </summary>
    private RectTransform DrawArrow(RectTransform targetRect,
        Orientation orientation,
        float baseScale = 0,
        float heightScale = 0,
        bool targetIsVerticalTriangle = false)
    {
        // The last argument false keeps the template's local layout values, so the offsets set
        // below are relative to this object.
        GameObject triangle = Instantiate(_refImgTutorialArrow, transform, false);
        RectTransform triangleRect = triangle.GetComponent<RectTransform>();

        arrows.Add(triangleRect);
        // With the defaults of 0 both sizes would collapse, so callers always pass explicit
        // scales.
        triangle.GetComponent<RectTransform>().sizeDelta = new Vector2(
            triangle.GetComponent<RectTransform>().sizeDelta.x * heightScale,
            triangle.GetComponent<RectTransform>().sizeDelta.y * baseScale
        );

        float tW = triangleRect.sizeDelta.x;
        float tH = triangleRect.sizeDelta.y;
        float rW = targetRect.sizeDelta.x;
        float rH = targetRect.sizeDelta.y;
        // Vertical and horizontal placement differ because vertical arrows are rotated, while
        // horizontal ones keep the template's axes.
        if(orientation == Orientation.DOWN || orientation == Orientation.UP)
        {
            setVerticalArrowOffsets(triangleRect, tW, tH, targetRect, rW, rH, orientation, targetIsVerticalTriangle);
        }
        else
        {
            setHorizontalArrowOffsets(triangleRect, tW, tH, targetRect, rW, rH, orientation);
        }
        triangle.SetActive(true);
        return triangleRect;
    }

    /// <summary>
    /// Places a vertical arrow centered horizontally on the target, above it for DOWN and below it
    /// for UP. Example: a target spanning x 100 to 200 and a 20-wide arrow give a center offset of
    /// 40, so the arrow spans x 140 to 160, centered on 150.
    /// </summary>
    private void setVerticalArrowOffsets(RectTransform triangleRect, float triangleW, float triangleH, RectTransform targetRect, float targetW, float targetH, Orientation orientation, bool targetIsTriangle)
    {
        // The quarter turn makes the template point down; UP adds a half turn at the end.
        triangleRect.Rotate(new Vector3(0, 0, -90));
        float horizontalCenterOffset = (targetW / 2 - triangleW / 2);
        // The margin drops half the arrow's height-minus-width, and for a triangle target the same
        // term for the target, because both rects are turned a quarter turn and their drawn extent
        // no longer matches their unrotated offsets.
        float verticalMarginOffset = triangleW * arrowMarginPercentage - (triangleH / 2 - triangleW / 2) - (targetIsTriangle ? targetH / 2 - targetW / 2 : 0);
        // For DOWN the top edge goes a margin plus the arrow's full height above the target's top,
        // so the arrow ends just above it; for UP it starts a margin below the target's bottom.
        if (orientation == Orientation.DOWN)
            triangleRect.offsetMax = new Vector2(
                targetRect.offsetMax.x - horizontalCenterOffset,
                targetRect.offsetMax.y + verticalMarginOffset + triangleH);
        else
            triangleRect.offsetMax = new Vector2(
                targetRect.offsetMax.x - horizontalCenterOffset,
                targetRect.offsetMin.y - verticalMarginOffset);
        // The lower-left corner follows from the top-right corner minus the arrow's own size, so
        // only offsetMax needs to be computed per direction.
        triangleRect.offsetMin = new Vector2(
            triangleRect.offsetMax.x - triangleW,
            triangleRect.offsetMax.y - triangleH);

        if (orientation == Orientation.UP)
            triangleRect.Rotate(new Vector3(0, 0, 180));
    }

    /// <summary>
    /// Places a horizontal arrow centered vertically on the target: for RIGHT its right edge sits a
    /// margin left of the target, and for LEFT its left edge sits a margin right of the target
    /// before it is turned a half turn.
    /// </summary>
    private void setHorizontalArrowOffsets(RectTransform triangleRect, float triangleW, float triangleH, RectTransform targetRect, float targetW, float targetH, Orientation direction)
    {
        float horizontalMarginOffset = triangleW * arrowMarginPercentage;
        float verticalCenterOffset = (targetH / 2 - triangleH / 2);
        // Example: a target spanning y 100 to 300 and a 40-high arrow give a center offset of 80,
        // so the arrow spans y 180 to 220.
        if (direction == Orientation.RIGHT)
            triangleRect.offsetMax = new Vector2(
                targetRect.offsetMin.x - horizontalMarginOffset,
                targetRect.offsetMax.y - verticalCenterOffset);
        else
            triangleRect.offsetMax = new Vector2(
                targetRect.offsetMax.x + horizontalMarginOffset + triangleW,
                targetRect.offsetMax.y - verticalCenterOffset);
        triangleRect.offsetMin = new Vector2(
            triangleRect.offsetMax.x - triangleW,
            triangleRect.offsetMax.y - triangleH);

        if (direction == Orientation.LEFT)
            triangleRect.Rotate(new Vector3(0, 0, 180));
    }

    /// <summary>
    /// Creates one dark piece spanning exactly the given corners; every other overlay method builds
    /// its layout from pieces like this.
    /// </summary>
    void RoundNone(Vector2 offsetMin, Vector2 offsetMax)
    {
        GameObject m = Instantiate(_refImgBack, transform, false);
        RectTransform rect = m.GetComponent<RectTransform>();
        darkRects.Add(rect);

        rect.offsetMin = offsetMin;
        rect.offsetMax = offsetMax;
        m.SetActive(true);
    }
    /// <summary>
    /// Darkens everything outside one target with four pieces: a full-height strip to its left,
    /// strips above and below that span only its width, and a full-height strip to its right.
    /// Example: target (100,50)-(200,150) on 800x600 gives (0,0)-(100,600), (100,150)-(200,600),
    /// (100,0)-(200,50) and (200,0)-(800,600).
    /// </summary>
    void RoundOne(GameObject obj, Vector2 scrMin, Vector2 scrMax)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();
        Vector2 a = rt.offsetMin;
        Vector2 b = rt.offsetMax;
        GameObject m = Instantiate(_refImgBack, transform, false);
        RectTransform rect = m.GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(scrMin.x, scrMin.y);  //left bottom
        rect.offsetMax = new Vector2(a.x, scrMax.y);    //left top
        m.SetActive(true);
        darkRects.Add(rect);

        GameObject m2 = Instantiate(_refImgBack, transform, false);
        RectTransform rect2 = m2.GetComponent<RectTransform>();
        rect2.offsetMin = new Vector2(a.x, b.y);    //left top
        rect2.offsetMax = new Vector2(b.x, scrMax.y);   //right top
        m2.SetActive(true);
        darkRects.Add(rect2);

        GameObject m3 = Instantiate(_refImgBack, transform, false);
        RectTransform rect3 = m3.GetComponent<RectTransform>();
        rect3.offsetMin = new Vector2(a.x, scrMin.y);   //left bottom
        rect3.offsetMax = new Vector2(b.x, a.y);    //right bottom
        m3.SetActive(true);
        darkRects.Add(rect3);

        GameObject m4 = Instantiate(_refImgBack, transform, false);
        RectTransform rect4 = m4.GetComponent<RectTransform>();
        rect4.offsetMin = new Vector2(b.x, scrMin.y);   //right bottom
        rect4.offsetMax = new Vector2(scrMax.x, scrMax.y);  //right top
        m4.SetActive(true);
        darkRects.Add(rect4);
    }
    /// <summary>
    /// Darkens the screen around several targets without covering any of them: first everything
    /// outside their joint bounding box, then empty horizontal bands between rows, then the space
    /// beside each rect.
    /// </summary>
    void HighlightAreas(params GameObject[] gameObjects)
    {
        if (gameObjects.Length == 0)
        {
            RoundNone(Vector2.zero, new Vector2(WIDTH, HEIGHT));
        }
        else if (gameObjects.Length == 1)
        {
            // One target only needs RoundOne, so the multi-rect passes are skipped.
            RoundOne(gameObjects[0], Vector2.zero, new Vector2(WIDTH, HEIGHT));
            return;
        }
        List< RectTransform> rects = new List<GameObject>(gameObjects).ConvertAll<RectTransform>(go => go.GetComponent<RectTransform>());
        // Sorts by top edge ascending, breaking ties by right edge descending; after the Reverse
        // below this gives reading order, top row first and left to right. Example: tops 300
        // (right 50), 300 (right 200) and 100 end up ordered as the x-50 rect, the x-200 rect,
        // then the lower one.
        rects.Sort((first, second) => {
            int result = first.offsetMax.y.CompareTo(second.offsetMax.y);
            if(result != 0)
                return result;
            return -1 * first.offsetMax.x.CompareTo(second.offsetMax.x);
        });
        rects.Reverse();

        // Each pass relies on this top-down order and on the joint bounding box that each pass
        // computes again.
        FillScreenBorders(rects);
        FillVerticalGaps(rects);
        FillHorizontalSides(rects);
    }
    /// <summary>
    /// The extent of all rects: the lowest offsetMin and the highest offsetMax on each axis.
    /// </summary>
    private void GetRectsOffsets(List<RectTransform> rects, out Vector2 offsetMin, out Vector2 offsetMax)
    {
        // Seeding from the first element instead of screen bounds means the list must not be
        // empty.
        offsetMin = rects[0].offsetMin;
        offsetMax = rects[0].offsetMax;
        foreach (RectTransform rect in rects)
        {
            offsetMin = new Vector2(Mathf.Min(offsetMin.x, rect.offsetMin.x), Mathf.Min(offsetMin.y, rect.offsetMin.y));
            offsetMax = new Vector2(Mathf.Max(offsetMax.x, rect.offsetMax.x), Mathf.Max(offsetMax.y, rect.offsetMax.y));
        }
    }
    /// <summary>
    /// Darkens all of the screen outside the joint bounding box of the rects, leaving the inside to
    /// the other two passes.
    /// </summary>
    private void FillScreenBorders(List<RectTransform> rects)
    {
        Vector2 rectsOffsetMin, rectsOffsetMax;
        GetRectsOffsets(rects, out rectsOffsetMin, out rectsOffsetMax);
        // This clone is only a shape for RoundOne to cut around; it is not switched on here, but
        // it is tracked in darkRects so ClearBackground destroys it with the rest.
        GameObject cornerBorder = Instantiate(_refImgBack, transform, false);
        RectTransform borderRT = cornerBorder.GetComponent<RectTransform>();
        darkRects.Add(borderRT);

        borderRT.offsetMin = rectsOffsetMin;
        borderRT.offsetMax = rectsOffsetMax;
        RoundOne(cornerBorder, Vector2.zero, new Vector2(WIDTH, HEIGHT));
    }
    /// <summary>
    /// Walks neighbours in the sorted order and, where a vertical gap separates one rect's bottom
    /// from the next one's top, darkens a band across the full bounding-box width over that gap.
    /// </summary>
    private void FillVerticalGaps(List<RectTransform> rects)
    {
        RectTransform current = null;
        RectTransform next = null;
        Vector2 rectsOffsetMin, rectsOffsetMax;
        GetRectsOffsets(rects, out rectsOffsetMin, out rectsOffsetMax);

        for (int j = 0; j < rects.Count - 1; j++)
        {
            current = rects[j];
            next = rects[j + 1];
            // Neighbours that touch or overlap vertically leave no gap.
            if (current.offsetMin.y <= next.offsetMax.y)
                continue;
            // The band is skipped if any rect's top edge or bottom edge lies strictly inside the
            // gap, or if a rect spans across it, because a full-width band would cover that rect.
            // Example: rows at y 400-500 and 100-200 with nothing else between give a band from y
            // 200 to 400.
            if (rects.Exists((other) => other.offsetMax.y < current.offsetMin.y && other.offsetMax.y > next.offsetMax.y))
                continue;
            if (rects.Exists((other) => other.offsetMin.y < current.offsetMin.y && other.offsetMin.y > next.offsetMax.y))
                continue;
            if (rects.Exists((other) => other.offsetMax.y > current.offsetMin.y && other.offsetMin.y < next.offsetMax.y))
                continue;

            RoundNone(new Vector2(rectsOffsetMin.x, next.offsetMax.y), new Vector2(rectsOffsetMax.x, current.offsetMin.y));
        }
    }
    /// <summary>
    /// For each rect, finds its nearest neighbours on each side and lets FillRectSide darken the
    /// space between them and out to the bounding-box edges.
    /// </summary>
    private void FillHorizontalSides(List<RectTransform> rects)
    {
        List<RectTransform> leftSideRects = null;
        List<RectTransform> rightSideRects = null;
        Vector2 rectsOffsetMin, rectsOffsetMax;
        GetRectsOffsets(rects, out rectsOffsetMin, out rectsOffsetMax);

        for (int j = 0; j < rects.Count; j++)
        {
            GetLowerEqualRectsAtTheSides(rects, j, out leftSideRects, out rightSideRects);
            FillRectSide(rects[j], leftSideRects, rects, false, rectsOffsetMin, rectsOffsetMax);
            FillRectSide(rects[j], rightSideRects, rects, true, rectsOffsetMin, rectsOffsetMax);
        }
    }
    /// <summary>
    /// Collects the rects whose top edge lies within this rect's vertical span, split into those
    /// wholly to its right and the rest on the left. A rect with the same top only counts when it
    /// is next to this one in the sorted order, so each one sees just its direct neighbour in the
    /// same row.
    /// </summary>
    private void GetLowerEqualRectsAtTheSides(List<RectTransform> rects, int index, out List<RectTransform> leftSideRects, out List<RectTransform> rightSideRects)
    {
        leftSideRects = new List<RectTransform>();
        rightSideRects = new List<RectTransform>();
        RectTransform current = null;
        RectTransform rect = rects[index];

        bool right = false;
        for (int i = 0; i < rects.Count; i++)
        {
            if (i == index)
                continue;
            current = rects[i];
            // Rects whose top is below this rect's bottom or above its top do not share its span
            // from above.
            if (current.offsetMax.y < rect.offsetMin.y)
                continue;
            if (current.offsetMax.y > rect.offsetMax.y)
                continue;
            if (current.offsetMax.y == rect.offsetMax.y && Mathf.Abs(i - index) != 1)
                continue;

            // A side rect is kept only if no third rect sits horizontally between the two while
            // reaching above and below the side rect, because such a rect would block the space
            // between them.
            right = rect.offsetMax.x < current.offsetMin.x;
            if (right)
            {
                if (!rects.Exists(other => {
                    return rect.offsetMax.x < other.offsetMin.x && other.offsetMax.x < current.offsetMin.x &&  //is between new rect horizontally
                        other.offsetMin.y < current.offsetMin.y && current.offsetMax.y < other.offsetMax.y;    //is between current rect vertically
                }))
                    rightSideRects.Add(current);
            }
            else if (!rects.Exists(other =>
            {
                return current.offsetMax.x < other.offsetMin.x && other.offsetMax.x < rect.offsetMin.x &&  //is between new rect horizontally
                        other.offsetMin.y < current.offsetMin.y && current.offsetMax.y < other.offsetMax.y;    //is between current rect vertically
            }))
                leftSideRects.Add(current);

        }
    }
    /// <summary>
    /// Darkens the space on one side of rect. With no side rects it fills to the bounding-box edge
    /// unless something lies beyond; otherwise it fills strips toward each side rect and out to the
    /// edge wherever side rects leave rows of rect's height open.
    /// </summary>
    private void FillRectSide(RectTransform rect, List<RectTransform> sideRects, List<RectTransform> allRects, bool isRightSide, Vector2 rectsOffsetMin, Vector2 rectsOffsetMax)
    {
        // No qualifying neighbours: the whole side may still be open, but only if no other rect
        // overlaps rect's vertical span on that side.
        if (sideRects.Count == 0)
        {
            bool nothingInTheSide;
            if (isRightSide)
            {
                // The flag is true when some rect overlaps rect vertically (either edge of it
                // inside rect's span, or rect's bottom inside its span) and lies wholly to the
                // right; only when none does is the strip from rect's right edge to the
                // bounding-box edge darkened.
                nothingInTheSide = allRects.Exists(other => {
                    return (((rect.offsetMin.y <= other.offsetMin.y && other.offsetMin.y <= rect.offsetMax.y) ||
                            (rect.offsetMin.y <= other.offsetMax.y && other.offsetMax.y <= rect.offsetMax.y)) ||
                            (other.offsetMin.y <= rect.offsetMin.y && rect.offsetMin.y <= other.offsetMax.y)
                            ) && rect.offsetMax.x < other.offsetMin.x;
                });

                if (!nothingInTheSide)
                    RoundNone(new Vector2(rect.offsetMax.x, rect.offsetMin.y), new Vector2(rectsOffsetMax.x, rect.offsetMax.y));
            }
            else
            {
                nothingInTheSide = allRects.Exists(other => {
                    return (((rect.offsetMin.y <= other.offsetMin.y && other.offsetMin.y <= rect.offsetMax.y) ||
                            (rect.offsetMin.y <= other.offsetMax.y && other.offsetMax.y <= rect.offsetMax.y)) ||
                            (other.offsetMin.y <= rect.offsetMin.y && rect.offsetMin.y <= other.offsetMax.y)
                            ) && other.offsetMax.x < rect.offsetMin.x;
                });

                if (!nothingInTheSide)
                    RoundNone(new Vector2(rectsOffsetMin.x, rect.offsetMin.y), new Vector2(rect.offsetMin.x, rect.offsetMax.y));
            }
            return;
        }

        // The sorted order makes sideRects[0] the highest, leftmost neighbour; second is taken
        // only when there are at least three.
        RectTransform first = sideRects[0];
        RectTransform second = sideRects.Count > 2 ? sideRects[1] : null;

        // A neighbour with the same top sits in the same row, so the gap between them is closed
        // directly instead of filling out to the edge.
        bool firstIsSameHeight = rect.offsetMax.y == first.offsetMax.y;
        float maxVal = 0;

        // Only the right side fills the same-row gap; the left neighbour's own right-side pass
        // sees this rect as its adjacent same-top rect and fills the same gap, so it is drawn
        // once. The lower limit is the highest of the two bottoms and the next neighbour's top.
        if (firstIsSameHeight)
        {
            if (isRightSide)
            {
                maxVal = Mathf.Max(rect.offsetMin.y, first.offsetMin.y, second != null ? second.offsetMax.y : float.MinValue);
                RoundNone(new Vector2(rect.offsetMax.x, maxVal), new Vector2(first.offsetMin.x, first.offsetMax.y));
            }
        }
        else
        {
            // A lower first neighbour leaves the band from its top up to rect's top open out to
            // the bounding-box edge. Example: rect at y 300-500 and first top at 400 give a strip
            // from y 400 to 500.
            if (isRightSide)
                RoundNone(new Vector2(rect.offsetMax.x, first.offsetMax.y), new Vector2(rectsOffsetMax.x, rect.offsetMax.y));
            else
                RoundNone(new Vector2(rectsOffsetMin.x, first.offsetMax.y), new Vector2(rect.offsetMin.x, rect.offsetMax.y));
        }

        RectTransform current = null;
        RectTransform next = null;
        maxVal = 0;
        // Each later side rect gets a strip between rect and its near edge, from its top down to
        // the highest of rect's bottom, its own bottom and the next neighbour's top, so strips of
        // successive neighbours do not overlap.
        for (int i = 1; i < sideRects.Count; i++)
        {
            current = sideRects[i];
            next = i + 1 >= sideRects.Count ? null : sideRects[i + 1];
            maxVal = Mathf.Max(rect.offsetMin.y, current.offsetMin.y, next != null ? next.offsetMax.y : float.MinValue);
            if (isRightSide)
                RoundNone(new Vector2(rect.offsetMax.x, maxVal), new Vector2(current.offsetMin.x, current.offsetMax.y));
            else
                RoundNone(new Vector2(current.offsetMax.x, maxVal), new Vector2(rect.offsetMin.x, current.offsetMax.y));
        }

        // Vertical gaps between successive side rects are open all the way to the bounding-box
        // edge.
        for (int i = 0; i < sideRects.Count - 1; i++)
        {
            current = sideRects[i];
            next = sideRects[i + 1];
            if (next !=  null && current.offsetMin.y > next.offsetMax.y)
            {
                //there is empty space between longer and shorter horizontal rectangles
                if (isRightSide)
                    RoundNone(new Vector2(rect.offsetMax.x, next.offsetMax.y), new Vector2(rectsOffsetMax.x, current.offsetMin.y));
                else
                    RoundNone(new Vector2(rectsOffsetMin.x, next.offsetMax.y), new Vector2(rect.offsetMin.x, current.offsetMin.y));
            }
        }

        // If rect reaches below its lowest neighbour, the band under that neighbour down to rect's
        // bottom is also open to the edge.
        RectTransform last = sideRects[sideRects.Count - 1];
        maxVal = Mathf.Max(rect.offsetMin.y, last.offsetMin.y);
        if (rect.offsetMin.y < last.offsetMin.y)
        {
            if (isRightSide)
                RoundNone(new Vector2(rect.offsetMax.x, rect.offsetMin.y), new Vector2(rectsOffsetMax.x, last.offsetMin.y));
            else
                RoundNone(new Vector2(rectsOffsetMin.x, rect.offsetMin.y), new Vector2(rect.offsetMin.x, last.offsetMin.y));
        }

    }

    /// <summary>
    /// Darkens everything outside the joint bounding box of several objects with the same
    /// four-strip layout as RoundOne.
    /// </summary>
    void RoundMany (List<GameObject> objs, Vector2 scrMin, Vector2 scrMax)
    {
        // The extents start inverted, at the far screen corners, so the first object inside the
        // screen replaces them. Example: objects at (100,50)-(200,150) and (300,80)-(400,250) give
        // a box from (100,50) to (400,250).
        float minX = scrMax.x;
        float minY = scrMax.y;
        float maxX = scrMin.x;
        float maxY = scrMin.y;
        objs.ForEach(rect => {
            RectTransform rt = rect.GetComponent<RectTransform>();
            if (rt.offsetMin.x < minX)
            {
                minX = rt.offsetMin.x;
            }
            if (rt.offsetMin.y < minY)
            {
                minY = rt.offsetMin.y;
            }
            if (rt.offsetMax.x > maxX)
            {
                maxX = rt.offsetMax.x;
            }
            if (rt.offsetMax.y > maxY)
            {
                maxY = rt.offsetMax.y;
            }
        });

        // The four strips match RoundOne: full-height strips left and right of the box, and
        // box-width strips above and below it.
        GameObject m = Instantiate(_refImgBack, transform, false);
        RectTransform rect0 = m.GetComponent<RectTransform>();
        rect0.offsetMin = new Vector2(scrMin.x, scrMin.y);  //left bottom
        rect0.offsetMax = new Vector2(minX, scrMax.y);    //left top
        m.SetActive(true);

        GameObject m2 = Instantiate(_refImgBack, transform, false);
        RectTransform rect2 = m2.GetComponent<RectTransform>();
        rect2.offsetMin = new Vector2(minX, maxY);    //left top
        rect2.offsetMax = new Vector2(maxX, scrMax.y);   //right top
        m2.SetActive(true);

        GameObject m3 = Instantiate(_refImgBack, transform, false);
        RectTransform rect3 = m3.GetComponent<RectTransform>();
        rect3.offsetMin = new Vector2(minX, scrMin.y);   //left bottom
        rect3.offsetMax = new Vector2(maxX, minY);    //right bottom
        m3.SetActive(true);

        GameObject m4 = Instantiate(_refImgBack, transform, false);
        RectTransform rect4 = m4.GetComponent<RectTransform>();
        rect4.offsetMin = new Vector2(maxX, scrMin.y);   //right bottom
        rect4.offsetMax = new Vector2(scrMax.x, scrMax.y);  //right top
        m4.SetActive(true);
    }
}
