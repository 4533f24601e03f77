/*
 * Drives a screen header made of a themed background, an optional subject icon, a title text and a
 * return button. Callers store the wanted state through SetValues or the properties, and RefreshUI
 * copies that state onto the referenced UI elements. Start does this once, and because of
 * ExecuteInEditMode it also happens in the editor. Return handling goes through the ReturnButton
 * on the button object.
 */
using System;
using static AppConstants;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class HeaderManager : MonoBehaviour
{
	//============================================================================//
	// Variables
	//============================================================================//
	#region Variables
	[SerializeField]
	private Image _refTitleBackGround;
	[SerializeField]
	private Image _refTitleIcon;
	[SerializeField]
	private Text _refTitleText;
	[SerializeField]
	private GameObject _refReturnButton;
	#endregion
	
	//============================================================================//
	// Other Getters
	//============================================================================//
	#region Other Getters
	public AppConstants.EnumSubjects2017 HeaderTheme { get; set; }
	public string HeaderText { get; set; }
	public bool AllowReturn { get; set; }
	public bool ShowIcon { get; set; }
	/// <summary>
	/// GetComponent runs on every access, so this is null when the button object has no
	/// ReturnButton.
	/// </summary>
	public ReturnButton ReturnManager { get { return _refReturnButton.GetComponent<ReturnButton>(); } }
	#endregion

	//============================================================================//
	// Get/Set Methods
	//============================================================================//
	#region Get/Set Methods	
	#endregion

	//============================================================================//
	// Class Methods
	//============================================================================//
	#region Class Methods
	void Start() {
		RefreshUI ();
	}

	public void RefreshUI() {
		_refReturnButton.SetActive(AllowReturn);
		if(_refTitleText != null) {
			_refTitleText.text = HeaderText;
		}

		_refTitleBackGround.sprite = SpriteLib.Training.GetThemeHeader(HeaderTheme);

		// The icon shows only when it is requested and a real theme is set; NoTheme always hides
		// it.
		if(ShowIcon && HeaderTheme != EnumSubjects2017.NoTheme) {
			_refTitleIcon.sprite = SpriteLib.Training.GetThemeIcon(HeaderTheme);
			_refTitleIcon.enabled = true;
		} else {
			_refTitleIcon.enabled = false;
		}
	}

	[System.Obsolete]
	public void SetValues(int level, string text, bool allowReturn, Action onReturn = null) {
		this.HeaderText = text;
		this.AllowReturn = allowReturn;

		// Clearing first keeps repeated SetValues calls from stacking handlers from earlier calls.
		ReturnManager.Clear();
		ReturnManager.Return += onReturn;

		RefreshUI();
	}

	public void SetValues(EnumSubjects2017 theme, string text, bool allowReturn = false, Action onReturn = null, bool showIcon = false) {
		this.HeaderTheme = theme;
		this.HeaderText = text;
		this.AllowReturn = allowReturn;

		if (this.ReturnManager != null) {
			ReturnManager.Clear();
			// The wrapper reads AllowReturn when the button is clicked. A later change to that
			// property therefore blocks or enables the callback and its click sound without
			// rewiring the event.
			if (onReturn != null) ReturnManager.Return += () => {
				if (AllowReturn) {
					PersistentSFX.PlayStandardButtonSfx();
					onReturn();
				}
			};
		}
		
		this.ShowIcon = showIcon;

		RefreshUI();
	}

	public void OverrideReturnBtnImg(Sprite img) {
		if (ProjectValues.AllowDebugging) Debug.Log("Reemplazando imagen del botón Retorno.");
		_refReturnButton.GetComponent<Image>().sprite = img;
	}
	#endregion

}
