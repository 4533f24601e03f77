/*
 * Colours the Image on the same object to flag an input as incorrect or normal. SetTintState maps
 * a boolean to the two colours, and each setter writes only when the colour differs.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class InputFieldTint : MonoBehaviour {

	private Image _imgComponent;

	/// <summary>
	/// The byte components are divided by 255 to reach the 0–1 range that Color uses.
	/// </summary>
	[SerializeField] Color _invalidTintColor = new Color(249, 149, 149, 255) / 255f;
	[SerializeField] Color _normalTintColor = Color.white;

	private void Awake()
	{
		if (_imgComponent == null)
		{
			_imgComponent = GetComponent<Image>();
		}
	}

	public void SetToTintIncorrect()
	{
		if (_imgComponent.color != _invalidTintColor)
		{
			_imgComponent.color = _invalidTintColor;
		}
	}

	public void RestoreToTintNormal()
	{
		if (_imgComponent.color != _normalTintColor)
		{
			_imgComponent.color = _normalTintColor;
		}
	}

	public void SetTintState(bool isIncorrect)
	{
		if (isIncorrect)
		{
			SetToTintIncorrect();
		}
		else
		{
			RestoreToTintNormal();
		}
	}
}
