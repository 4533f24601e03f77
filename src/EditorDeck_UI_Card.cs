/*
 * Draws one collection card. The on-field sprite is loaded once, and the card's unlocked count
 * decides between a visible quantity badge without shader and a shaded card without badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorDeck_UI_Card : MonoBehaviour
{
    [SerializeField]
    private EditorDeck_CardInfo _cardInfo;

    [SerializeField]
    private Image _imgComponent;
    [SerializeField]
    private OM_ShaderManager _shader;

    [SerializeField]
    private Text _txtAttack, _txtDefense, _txtQuantity;

    public void SetCardImage()
    {
        // The sprite is loaded only if none is set, so repeated calls keep the existing one.
        if (_imgComponent.sprite == null) { _imgComponent.sprite = SpriteLib.Game.GetCardOnField(_cardInfo.CardID); }

        // The unlocked count decides this, not Quantity: a card with every copy in the deck still
        // looks unlocked and shows 0.
        if (DeckEditorValues.StaticInstance.CardLoader.CounterUnblocksList[_cardInfo.Index] > 0)
        {
            // The quantity text's parent is the badge that gets shown or hidden.
            _txtQuantity.gameObject.transform.parent.gameObject.SetActive(true);
            _txtQuantity.text = string.Empty + _cardInfo.Quantity;
            _shader.RemoveShader();
        }
        else
        {
            _shader.ApplyShader();
            _txtQuantity.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    public void SetCardStats()
    {
        _txtAttack.text = string.Empty + _cardInfo.Attack;
        _txtDefense.text = string.Empty + _cardInfo.Defense;
    }
}
