/*
 * A clickable subject tile. Assigning Subject stores the value and redraws the tile's label,
 * background and icon for it. Button_Click plays a sound and then raises Click with the stored
 * subject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SubjectItem : MonoBehaviour
{
    // ATRIBUTOS
    [Header("Object references")]
    [SerializeField]
    private Image _refBackground;

    [SerializeField]
    private Image _refIcon;

    [SerializeField]
    private Text _refText;

    [Header("Properties")]
    [SerializeField]
    private AppConstants.EnumSubjects2017 _subject;

#pragma warning disable 0414
    private static readonly string CN = OMUtilities.DebugClassNameLabel<SubjectMenu>(); // Nombre de la clase.
#pragma warning restore 0414

    // EVENTOS
    public event Action<AppConstants.EnumSubjects2017> Click;

    // P.PROPIEDADES
    public AppConstants.EnumSubjects2017 Subject { get { return _subject; } set { _subject = value; RefreshUI(); } }

    // M.MANEJADORES
    private void OnClick()
    {
        // Click is null when nothing has subscribed, so this check avoids a NullReferenceException
        // on an unused tile.
        if (Click != null) Click(_subject);
    }

    // M.SOPORTE
    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Refrescando UI.");

        // NONE leaves the current text and sprites as they are; a warning is logged only when
        // debugging is on.
        if (_subject != AppConstants.EnumSubjects2017.NONE)
        {
            _refText.text = OMUtilities.GetSubject2017Name(_subject);
            _refBackground.sprite = SpriteLib.Training.GetThemeButton(_subject);
            _refIcon.sprite = SpriteLib.Training.GetThemeIcon(_subject);
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
        }
    }

    // I.EVENTFUNCTIONS
    public void Button_Click()
    {
        // The sound plays even when no listener is attached to Click.
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_03);
        OnClick();
    }
}
