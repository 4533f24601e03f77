/*
 * Draws one subject card: its name, header art and icon, then one text line for each assignment
 * name. Both SetValues overloads store their inputs and call RefreshUI. The longer overload adds a
 * primary color, a second list drawn in another color, and custom empty-list text. RefreshUI
 * clones a template Text object for each line and uses the template itself to show the empty
 * message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileProgressItem : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<PopupProfileProgress>();

    #region Object references

    [Header("Object references")]
    [SerializeField]
    private Text _refName;
    [SerializeField]
    private Image _refThemeBackground;
    [SerializeField]
    private Image _refThemeIcon;
    [SerializeField]
    private GameObject _refTextTemplate;
    [SerializeField]
    private Transform _refList;

    [Header("Properties")]
    [SerializeField]
    private Color _emptyListColor;

    #endregion Object references

    #region Private Variables

    private AppConstants.EnumSubjects2017 _subject;
    private List<string> _asgmNames;

    /// <summary>
    /// Only the longer SetValues sets this; while it is false, primary names keep whatever color
    /// the template already has.
    /// </summary>
    private bool _setColor;
    private Color _color;
    private List<string> _secondaryAsgmNames;
    private Color _secondaryColor;
    private string _emptyListText;

    #endregion Private Variables

    #region Exposed properties

    private string EmptyListText
    {
        // Falls back to the built-in message when no custom text was passed or null was given.
        get { return _emptyListText ?? "(Aún no se han completado tareas del área temática)"; }
    }

    #endregion Exposed properties

    #region UI display methods

    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");

        // A subject of NONE or a null primary list leaves the card unchanged and only logs a
        // warning when debugging.
        if (_subject != AppConstants.EnumSubjects2017.NONE
            && _asgmNames != null)
        {
            _refName.text = OMUtilities.GetSubject2017Name(_subject);
            _refThemeBackground.sprite = SpriteLib.Training.GetThemeHeader(_subject);
            _refThemeIcon.sprite = SpriteLib.Training.GetThemeIconAlt(_subject);

            // Lines cloned by an earlier refresh are removed; the template itself is kept.
            foreach (Transform child in _refList)
            {
                if (child.gameObject != _refTextTemplate)
                    Destroy(child.gameObject);
            }

            // The card counts as empty only when both lists are empty, and a null secondary list
            // counts as empty; no primary names and two secondary names still goes to the else
            // branch and draws two lines.
            if (_asgmNames.Count == 0
                && (_secondaryAsgmNames == null || _secondaryAsgmNames.Count == 0))
            {
                _refTextTemplate.GetComponent<Text>().color = _emptyListColor;
                _refTextTemplate.GetComponent<Text>().text = EmptyListText;
                _refTextTemplate.SetActive(true);
            }
            else
            {
                // The template must be active while it is cloned so the copies start active; it is
                // hidden again after the loops.
                _refTextTemplate.SetActive(true);

                if (_setColor)
                {
                    _refTextTemplate.GetComponent<Text>().color = _color;
                }

                foreach (string item in _asgmNames)
                {
                    GameObject childText = Instantiate(_refTextTemplate, _refList, false);
                    childText.GetComponent<Text>().text = item;
                }

                if (_secondaryAsgmNames != null
                    && _secondaryAsgmNames.Count > 0)
                {
                    // The template's color changes before cloning so the secondary copies take the
                    // new color; the template keeps this color for later refreshes.
                    _refTextTemplate.GetComponent<Text>().color = _secondaryColor;

                    foreach (string item in _secondaryAsgmNames)
                    {
                        GameObject childText = Instantiate(_refTextTemplate, _refList, false);
                        childText.GetComponent<Text>().text = item;
                    }
                }

                _refTextTemplate.SetActive(false);
            }
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La información de perfil no a sido establecida.");
        }
    }

    public void SetValues(
        AppConstants.EnumSubjects2017 subject,
        List<string> asgmNames)
    {
        _subject = subject;
        _asgmNames = asgmNames;

        RefreshUI();
    }

    public void SetValues(
        AppConstants.EnumSubjects2017 subject,
        List<string> asgmNames,
        Color color,
        List<string> secondaryAsgmNames,
        Color secondaryColor,
        string emptyListText = null)
    {
        // These values stay on the component, so a later call to the short overload still uses
        // them.
        _setColor = true;
        _color = color;
        _secondaryAsgmNames = secondaryAsgmNames;
        _secondaryColor = secondaryColor;
        _emptyListText = emptyListText;

        SetValues(subject, asgmNames);
    }

    #endregion UI display methods
}
