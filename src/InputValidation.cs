/*
 * Validates the text of an InputField and tints it through the InputFieldTint on the same object.
 * Start clears the text, installs the not-null-or-empty check and raises Started. IsValid runs the
 * content check first and the length rule only if the content passes. Each of the two checks
 * updates the tint, so the tint reflects the last check that ran.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
[RequireComponent(typeof(InputFieldTint))]
public class InputValidation : MonoBehaviour
{
	#region Static Vars

	public static class Validations
	{
		public static bool None(string s)
		{
			return true;
		}

		public static bool NotNullOrEmpty(string s)
		{
			return !string.IsNullOrEmpty(s);
		}

		public static bool IsInt(string s)
		{
			int result = 0;
			// Rejects non-numbers and also numbers outside int range.
			return int.TryParse(s, out result);
		}

		public static bool IsDouble(string s)
		{
			double result = 0;
			// Parsing follows the current culture, so the accepted decimal separator depends on
			// it.
			return double.TryParse(s, out result);
		}
	}

	public enum EnumFieldSizeValidation
	{
		NONE,
		SHORTER_THAN,
		SHORTER_OR_EQUAL,
		LONGER_THAN,
		LONGER_OR_EQUAL,
		EQUAL_TO,
	}

	#endregion //Static Vars

	[Header("Component References")]
	[SerializeField] InputField _inputComponent;

	private InputFieldTint _inputFieldTintComponent;

	[Header("Field Length Config")]
	[SerializeField] int _fieldSize;
	[SerializeField] EnumFieldSizeValidation _typeOfValidationForSize;

	Func<string, bool> _validationFunction;

	public string Value
	{
		get { return _inputComponent.text; }
		set { _inputComponent.text = value; }
	}
	public InputField Input
	{
		get { return _inputComponent; }
	}

	public event Action Started;

	#region Monobehaviour

	private void Awake()
	{
		if (_inputComponent == null)
		{
			_inputComponent = GetComponent<InputField>();
		}
		if (_inputFieldTintComponent == null)
		{
            _inputFieldTintComponent = GetComponent<InputFieldTint>();
		}
	}

	private void Start()
	{
		_inputComponent.text = string.Empty;
		// Replaces any validator set before Start; a Started subscriber can install a custom one
		// afterwards.
		_validationFunction = Validations.NotNullOrEmpty;

		if (Started != null)
		{
            Started();
        }
	}

	#endregion //Monobehaviour

	public void ToUpperCase()
	{
		_inputComponent.text = _inputComponent.text.ToUpper();
	}

	public void OnEndEdit()
	{
		if (_inputComponent.text == string.Empty)
		{
			// Re-enables the placeholder when editing ends with an empty field.
			_inputComponent.placeholder.enabled = true;
		}
	}

	public void SetValidator(Func<string, bool> validationFunction)
	{
		_validationFunction = validationFunction;
	}

	public virtual bool IsValidInputData()
	{
		bool isValid = false;
		// Needs Start or SetValidator to have run, since _validationFunction is set only there.
		isValid = _validationFunction(_inputComponent.text);

		UpdateTintState(isValid);

		return isValid;
	}

	public virtual bool IsValidLength()
	{
		bool isValid = false;
		// NONE and any unlisted value pass.
		switch (_typeOfValidationForSize)
		{
			case EnumFieldSizeValidation.SHORTER_THAN:
				isValid = _fieldSize < _inputComponent.text.Length;
				break;
			case EnumFieldSizeValidation.SHORTER_OR_EQUAL:
				isValid = _fieldSize <= _inputComponent.text.Length;
				break;
			case EnumFieldSizeValidation.LONGER_THAN:
				isValid = _fieldSize > _inputComponent.text.Length;
				break;
			case EnumFieldSizeValidation.LONGER_OR_EQUAL:
				isValid = _fieldSize >= _inputComponent.text.Length;
				break;
			// With a size of 8, this passes only for exactly 8 characters.
			case EnumFieldSizeValidation.EQUAL_TO:
				isValid = _fieldSize == _inputComponent.text.Length;
				break;
			case EnumFieldSizeValidation.NONE:
			default:
				isValid = true;
				break;
		}

		UpdateTintState(isValid);

		return isValid;
	}

	public virtual bool IsValid()
	{
		return IsValidInputData() && IsValidLength();
	}

	public void Clean()
	{
		// Clears the text and restores the normal tint without running any check.
		Value = string.Empty;
		UpdateTintState(true);
	}

	private void UpdateTintState(bool valid)
	{
		// Does nothing when no tint component was found in Awake.
		if (_inputFieldTintComponent != null)
		{
			_inputFieldTintComponent.SetTintState(!valid);
		}

	}
}
