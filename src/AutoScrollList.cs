/*
 * Turns a horizontal ScrollRect into a paged list. The step between items comes from the child
 * count of the list container, and Update eases the scroll position onto the nearest step once the
 * user lets go. Each frame, SoftAutoCenter reads the normalized position. While the position stays
 * between steps, it waits AutoCenterSpareFrames frames, then picks a target step and moves toward
 * it by a fixed fraction of a step per frame. OnValueChanged_ScrollRect shows or hides the two
 * arrows and raises AutoValueChange with the position in step units. RecalculateStep must run
 * after the container's children change, since the other members divide or multiply by the step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AutoScrollList : MonoBehaviour
{
	[SerializeField] ScrollRect _refContentScroll;
	[SerializeField] Transform _refListConteiner;

	[SerializeField] GameObject _refScrollArrowLeft;
	[SerializeField] GameObject _refScrollArrowRight;

	[Header("Autocenter params")]
    public int AutoCenterFixingFrames = 50;
    public int AutoCenterSpareFrames = 25;
    public int Sensibility = 10;

    int framesLeft;
    ScrollEffectState scrollState = ScrollEffectState.None;
    /// <summary>
    /// Stays at -1 until RecalculateStep runs in Start, and SoftAutoCenter does nothing while it is
    /// negative. A value of 0 means the container has two or fewer children.
    /// </summary>
    float _scrollStep = -1f;
    float pos, lastPos, diseredPos;
    /// <summary>
    /// Holds 1 when the position grew since the previous frame and -1 otherwise, including when it
    /// did not move. It decides which neighbouring step a fix settles on.
    /// </summary>
    float direcction = 1;

    float ScrollHPos{
        get { return _refContentScroll.horizontalNormalizedPosition; }
        set { _refContentScroll.horizontalNormalizedPosition = value; }
    }

	public event Action<float> AutoValueChange;
	public void OnAutoValueChange(float value)
	{
		if (AutoValueChange != null)
		{
			AutoValueChange(value);
		}
	}

	public float AutoScrollValue
    {
		get
		{
			// Gives the position in item units: with a step of 1/3, a position of 2/3 reads as 2.
			return _scrollStep == 0 ? 0 : _refContentScroll.horizontalNormalizedPosition / _scrollStep;
		}
        set
        {
            // The canvases are rebuilt first so the content layout is current when the normalized
            // position is applied.
            Canvas.ForceUpdateCanvases();
            _refContentScroll.horizontalNormalizedPosition = value* _scrollStep;
        }
    }

    public Transform RefList{
        get{ return _refListConteiner; }
        set { _refListConteiner = value; }
    }

	enum ScrollEffectState
	{
        Tapping, TapRelease, Waiting, Stoping, None, Fixing
    }

    private void Start()
	{
        RecalculateStep();
    }

    private void Update()
	{
        SoftAutoCenter();
    }

    void SoftAutoCenter()
	{
        lastPos = pos;
        pos = _refContentScroll.horizontalNormalizedPosition;

        // The direction is frozen while Fixing, so the correcting motion does not overwrite the
        // user's last direction.
        if (scrollState != ScrollEffectState.Fixing)
        {
            direcction = pos > lastPos ? 1 : -1;
        }

        // With a step of 1/3 and 50 frames, each Fixing frame moves about 0.0067, so covering a
        // full step takes 50 frames.
        float fixStep = _scrollStep / AutoCenterFixingFrames;

        var cond = System.Math.Floor(ScrollHPos / _scrollStep) * _scrollStep;
        var cond2 = System.Math.Ceiling(ScrollHPos / _scrollStep) * _scrollStep;

        bool isOnStep;
        // True only when the position lies strictly between two multiples of the step, more than
        // 1e-05 from each. With a step of 0, the divisions give infinity or NaN and the result is
        // false.
        isOnStep = ScrollHPos - cond > 1e-05 && cond2 - ScrollHPos > 1e-05;

        // A frame that fails this test resets the state to None, which also interrupts a running
        // fix. Examples are Fire1 being held, the position sitting at an end, or the position
        // sitting on a step.
        if (_scrollStep >= 0 && pos > 0 && pos < 1 && isOnStep && !Input.GetButton("Fire1"))
		{
			switch (scrollState)
			{
				case ScrollEffectState.None  :
    				scrollState = ScrollEffectState.Waiting;
    				framesLeft = AutoCenterSpareFrames;
					break;
                case ScrollEffectState.Waiting:
                    framesLeft--;
					if (framesLeft == 0)
					{
                        scrollState = ScrollEffectState.Fixing;

						// si se le da un tap muy rápido (o se inicia el juego rápido por primera vez) puede pasar que el scroll ha retrocedido unos pocos decimales en las coordenadas
                        if (ScrollHPos % _scrollStep < _scrollStep / Sensibility)
                        {
                            // A position only slightly past a step settles back onto that step.
                            // With a step of 1/3 and Sensibility 10, that happens within about
                            // 0.033.
                            diseredPos = (float) System.Math.Floor(ScrollHPos / _scrollStep) * _scrollStep;
                        }else if(ScrollHPos % _scrollStep > 1 - _scrollStep / Sensibility){
                            diseredPos = (float)System.Math.Ceiling(ScrollHPos / _scrollStep) * _scrollStep;
                        }else{
                            // Otherwise the last direction decides: moving toward 0 settles on the
                            // lower step, and moving toward 1 settles on the higher one.
                            diseredPos = direcction < 0 ? (float)System.Math.Floor(ScrollHPos / _scrollStep) * _scrollStep : (float)System.Math.Ceiling(ScrollHPos / _scrollStep) * _scrollStep;
                        }
                    }
                    break;
                case ScrollEffectState.Fixing :
                    float step = diseredPos > ScrollHPos ? fixStep : -fixStep;

                    // A move that would pass the target lands exactly on it, so the equality check
                    // below can end the fix.
                    if ((diseredPos > ScrollHPos && ScrollHPos + step > diseredPos) || (diseredPos < ScrollHPos && ScrollHPos + step < diseredPos))
                    {
                        ScrollHPos = diseredPos;
                    }
                    else
                    {
                        ScrollHPos += step;
                    }

                    if (ScrollHPos == diseredPos)
                    {
                        scrollState = ScrollEffectState.None;
                    }
                    break;
                default:
					break;
			}
		}
        else
		{
            scrollState = ScrollEffectState.None;
		}
    }

    public void RecalculateStep(bool updateValue = true)
	{
        // Five children give 1/(5-2) = 1/3. Two or fewer children give 0, which hides both arrows
        // and stops auto-centering.
        _scrollStep = _refListConteiner.childCount > 2 ? 1f / ((_refListConteiner.childCount - 1) - 1) : 0;

        if (updateValue)
		{
            OnValueChanged_ScrollRect();
        }

    }

    public void OnValueChanged_ScrollRect()
	{
        //Debo ocultar flechas?
        if (_scrollStep > 0)
        {
            // With a step of 1/3, the left arrow shows above 1/6 and the right arrow shows below
            // 5/6, which is half an item from each end.
            _refScrollArrowLeft.SetActive(_refContentScroll.horizontalNormalizedPosition > _scrollStep / 2);
            _refScrollArrowRight.SetActive(_refContentScroll.horizontalNormalizedPosition < 1 - (_scrollStep / 2));

            // Only reached with a positive step, so the division stays finite.
            OnAutoValueChange(_refContentScroll.horizontalNormalizedPosition / _scrollStep);
        }
        else
		{
            _refScrollArrowLeft.SetActive(false);
            _refScrollArrowRight.SetActive(false);
        }

    }

    public void OnClick_ArrowRight()
    {
        // Moves exactly one item in normalized units.
        _refContentScroll.horizontalNormalizedPosition += _scrollStep;
    }

    public void OnClick_ArrowLeft()
    {
        _refContentScroll.horizontalNormalizedPosition -= _scrollStep;
    }

    public void RecalculateListCellSize()
    {
        // Each grid cell takes the size of the container parent's rect. The step does not change,
        // since it depends only on the child count.
        _refListConteiner.GetComponent<GridLayoutGroup>().cellSize = _refListConteiner.parent.GetComponent<RectTransform>().rect.size;
    }
}
