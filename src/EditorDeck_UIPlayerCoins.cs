/*
 * Shows the card loader's local gold as text. The text is read once in Start and changes only when
 * UpdateCoinAmmount is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorDeck_UIPlayerCoins : MonoBehaviour
{
    [SerializeField] private Text _txtComponent;

    private void Start()
    {
        UpdateCoinAmmount();
    }

    public void UpdateCoinAmmount()
    {
        _txtComponent.text = string.Empty + DeckEditorValues.StaticInstance.CardLoader.PlayerGold;
    }
}
