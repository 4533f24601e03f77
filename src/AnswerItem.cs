/*
 * Shows one answer, either a button alternative or a typed input, and redraws its sprite, text
 * colour and image from the stored values whenever SetValues or SetState runs. Correctness is read
 * through IsCorrect. Button answers return the flag given to SetValues, while input answers
 * compare the typed text against each accepted answer. Button clicks and non-empty input changes
 * are passed up through the Clicked and ValueChanged events with the item's Id.
 */
using System;
using DRAVIVIA;
using GardaTro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Esta clase es la que muestra una respuesta, si es correcta o no, si es input o no. Y tiene la opción de cambiar estado.
/// </summary>
public class AnswerItem : MonoBehaviour
{
    #region CLASS FIELDS

    private static readonly Color COLOR_SELECTED   = new Color(0.92156863f, 0.92156863f, 0.92156863f);
    private static readonly Color COLOR_UNSELECTED = new Color(0.06666667f, 0.14117648f, 0.31764707f);

    #endregion CLASS FIELDS

    #region INSPECTOR FIELDS

    [Header("Object References")]

    [SerializeField]
    private Text _refText;

    [SerializeField]
    private Image _refImage;

    [SerializeField]
    private Text _refInput;

    [SerializeField]
    private Image _refButtonImage;

    [Header("Prefab References")]
    [SerializeField]
    private Sprite _sptButImgSelected;

    [SerializeField]
    private Sprite _sptButImgUnselected;

    [SerializeField]
    private Sprite _sptButImgCorrect;

    [SerializeField]
    private Sprite _sptButImgIncorrect;

    /// <summary>
    /// This is the current visual state. It can also be preset in the inspector, and it is drawn on
    /// the first ReloadGUI call.
    /// </summary>
    [Header("Properties")]
    [SerializeField]
    private ItemState _itemState;

    #endregion INSPECTOR FIELDS

    #region PRIVATE FIELDS

    /// <summary>
    /// This is set after the first image pull, so later state changes do not fetch the graphic
    /// again.
    /// </summary>
    private bool _isImageLoaded;
    private bool _isCorrect;

    #endregion PRIVATE FIELDS

    #region EVENTS

    public event Action<int> Clicked;

    public void OnClicked(int ansId)
    {
        if (Clicked != null)
        {
            Clicked(ansId);
        }
    }

    public event Action<int> ValueChanged;

    public void OnValueChanged(int ansId)
    {
        if (ValueChanged != null)
        {
            ValueChanged(ansId);
        }
    }

    #endregion EVENTS

    #region PUBLIC PROPERTIES

    public int Id { get; private set; }

    public string Desc { get; private set; }

    public string Grap { get; private set; }

    public string CorrectAns { get; private set; }

    /// <summary>
    /// The value is computed on each read, so for input answers it reflects the text typed at that
    /// moment.
    /// </summary>
    public bool IsCorrect { get { return CheckCorrectAns(); } }

    public int GUIMode { get; set; }

    public ItemState State { get { return _itemState; } }

    public bool HideResult { get; private set; }

    public bool IsInput
    {
        // GUI mode 3 is the only mode treated as typed input; every other mode behaves as a
        // button.
        get { return GUIMode == 3; }
    }

    #endregion PUBLIC PROPERTIES

    #region PUBLIC METHODS

    public void SetValues(int id, string desc, string graphic, string correctAns, bool isCorrect, int guiMode, bool hideResult = false)
    {
        Id = id;
        Desc = desc;
        Grap = graphic;
        CorrectAns = correctAns;
        _isCorrect = isCorrect;
        GUIMode = guiMode;
        HideResult = hideResult;

        ReloadGUI();
    }

    public void SetState(ItemState itemState)
    {
        _itemState = itemState;

        ReloadGUI();
    }

    public void SetInteractable(bool value)
    {
        // GetComponentInChildren takes the first matching control found under this item.
        if(IsInput)
        {
            GetComponentInChildren<InputField>().interactable = value;
        }
        else
        {
            GetComponentInChildren<Button>().interactable = value;
        }
    }

    #endregion PUBLIC METHODS

    #region PRIVATE METHODS

    private void ReloadGUI()
    {
        if (_refButtonImage != null)
        {
            Sprite s = null;
            switch (_itemState)
            {
                case ItemState.Unselected:
                    s = _sptButImgUnselected;
                    break;

                case ItemState.Selected:
                    s = _sptButImgSelected;
                    break;

                case ItemState.Correct:
                    // With HideResult set, Correct and Incorrect fall back to the Selected sprite,
                    // so the player sees the choice but not whether it was right.
                    s = HideResult ? _sptButImgSelected : _sptButImgCorrect;
                    break;

                case ItemState.Incorrect:
                    s = HideResult ? _sptButImgSelected : _sptButImgIncorrect;
                    break;
            }

            _refButtonImage.sprite = s;
        }

        if (_refText != null)
        {
            switch (_itemState)
            {
                case ItemState.Unselected:
                    // Only Unselected uses the unselected colour; the other three states share the
                    // selected one.
                    _refText.color = COLOR_UNSELECTED;
                    break;

                case ItemState.Selected:
                    _refText.color = COLOR_SELECTED;
                    break;

                case ItemState.Correct:
                    _refText.color = COLOR_SELECTED;
                    break;

                case ItemState.Incorrect:
                    _refText.color = COLOR_SELECTED;
                    break;
            }

            _refText.text = Desc;
        }

        if (_refImage != null && !_isImageLoaded)
        {
            _refImage.sprite = ImageImporter.StaticInstance.PullImportedImage(Grap);
            _isImageLoaded = true;
        }
    }

    private bool CheckCorrectAns()
    {
        if (!IsInput)
        {
            return _isCorrect;
        }
        if (_refInput != null)
        {
            // Several accepted answers are joined with "_|_". Empty pieces are dropped, so an
            // empty CorrectAns gives no candidates and the input never counts as correct.
            var listPossibleAns = CorrectAns.Split(new string[] { "_|_" }, StringSplitOptions.RemoveEmptyEntries);

            var userAns = _refInput.text.Trim();

            var correct = false;
            foreach (var ans in listPossibleAns)
            {
                var usrAns = userAns;
                var expAns = ans;

                // Both sides drop every space and fold the lowercase accented vowels, then compare
                // ignoring case. For example, with accepted answers "Lima_|_Lima Metropolitana"
                // and input " lima metropolitana ", the second candidate becomes
                // "LimaMetropolitana" and the input becomes "limametropolitana", so they match.
                // Uppercase accented vowels are not folded.
                expAns = expAns.Replace(@" ", string.Empty);
                usrAns = usrAns.Replace(@" ", string.Empty);

                expAns = expAns.Replace(@"á", @"a");
                usrAns = usrAns.Replace(@"á", @"a");
                expAns = expAns.Replace(@"é", @"e");
                usrAns = usrAns.Replace(@"é", @"e");
                expAns = expAns.Replace(@"í", @"i");
                usrAns = usrAns.Replace(@"í", @"i");
                expAns = expAns.Replace(@"ó", @"o");
                usrAns = usrAns.Replace(@"ó", @"o");
                expAns = expAns.Replace(@"ú", @"u");
                usrAns = usrAns.Replace(@"ú", @"u");

                if (expAns.Equals(usrAns, StringComparison.InvariantCultureIgnoreCase))
                {
                    correct = true;
                    break;
                }
            }
            return correct;
        }
        // This point is reached only for input answers with no input text reference, and such
        // answers always count as wrong.
        if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning("No se ha asociado un Input para respuesta.", this);
        }
        return false;
    }

    #endregion PRIVATE METHODS

    #region EVENT LISTENERS

    public void OnClick()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log("AnswerItemManager: Clicked Id=" + Id + " IsCorrect=" + IsCorrect);
        }

        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_05);

        Clicked(Id);
    }

    public void OnValueChange(string s)
    {
        // Emptying the field raises nothing, so clearing the input does not change the selection.
        if (!string.IsNullOrEmpty(s))
        {
            OnValueChanged(Id);
        }
    }

    #endregion EVENT LISTENERS

    public enum ItemState
    {
        Unselected,

        Selected,

        Correct,

        Incorrect
    }
}
