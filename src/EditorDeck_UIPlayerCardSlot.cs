/*
 * One deck slot bar. It shows a card by id and asks the card loader to remove that card from the
 * deck.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorDeck_UIPlayerCardSlot : MonoBehaviour
{
    [SerializeField] private int _cardID;
    [SerializeField] private int _index;

    [SerializeField] private Button _btnComponent;
    [SerializeField] private Image _imgComponent;
    [SerializeField] private int _cardSlot;

    [SerializeField] private Sprite _emptySlot;

    public int CardID
    {
        get { return _cardID; }
        set
        {
            _cardID = value;
            // An id of 0 means empty and changes nothing visible here, so a bar is emptied only
            // through SetSlotToEmpty.
            if (_cardID != 0)
            {
                _btnComponent.interactable = true;
                _imgComponent.sprite = SpriteLib.Game.GetCardBar(value);
            }
        }
    }
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    public void ClearBar()
    {
        if (CardID != 0)
        {
            // The sound plays only when the bar holds a card, but removal is requested either way.
            PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_17);
        }

        // Sends its own fixed bar position together with the card's position in the card list.
        DeckEditorValues.StaticInstance.CardLoader.RemoveCardFromDeck(_cardSlot, _index);
    }

    public void SetSlotToEmpty()
    {
        _cardID = 0;
        // -1 marks that the bar points at no card.
        _index = -1;
        _btnComponent.interactable = false;
        _imgComponent.sprite = _emptySlot;
    }
}
