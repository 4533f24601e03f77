/*
 * Scrolls a ScrollRect's content vertically with the mouse wheel, clamping its anchored y between
 * 0 and the content height minus the viewport height. Awake disables the component, so Start and
 * Update run only after something else enables it. Start fills any missing references from the
 * same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(ScrollRect))]
public class OM_Mousewheel : MonoBehaviour
{
	[SerializeField] RectTransform TransRef = null;
	[SerializeField] ScrollRect ScrollRef = null;
	[SerializeField] RectTransform ContentRef = null;
	[SerializeField] float ScrollSpeed = 300;

	private float MinScroll = 0;
	private float MaxScroll = 0;

	private void Awake()
	{
		enabled = false;
	}
	void Start()
	{
		if (TransRef == null)
		{
			TransRef = gameObject.GetComponent<RectTransform>();
		}

		if (ScrollRef == null)
		{
			ScrollRef = gameObject.GetComponent<ScrollRect>();
		}

		if (ContentRef == null)
		{
			ContentRef = ScrollRef.content;
		}
	}

	void Update()
	{
		float pv = Input.GetAxis("Mouse ScrollWheel");
		// Recomputed every frame so content resizing is picked up: content 800 high in a 300
		// viewport allows y from 0 to 500.
		MaxScroll = ContentRef.rect.height - TransRef.rect.height;

		// Content no taller than the viewport is never moved.
		if (pv != 0 && MaxScroll > 0)
		{
			// A positive axis value lowers y; with speed 300, an axis value of 0.1 moves the
			// content 30 units.
			ContentRef.anchoredPosition += new Vector2(0, -pv * ScrollSpeed);

			if (ContentRef.anchoredPosition.y < MinScroll)
			{
				// Clamping also resets x to 0.
				ContentRef.anchoredPosition = new Vector2(0, MinScroll);
			}
			else if (ContentRef.anchoredPosition.y > MaxScroll)
			{
				ContentRef.anchoredPosition = new Vector2(0, MaxScroll);
			}
		}
	}
}
