/*
 * Fills a card detail panel from the assigned CardInfo and shows it, so CardInfo must be set
 * before ShowCardInfo. The add and buy buttons follow CanAddToDeck and CanBuyCard. SelfHide
 * differs from Hide only by playing a button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorDeck_UICardSelected : MonoBehaviour
{
    public EditorDeck_CardInfo CardInfo;

    [SerializeField] private Image _imgCard;
    [SerializeField] private Text _txtAttack, _txtDefense, _txtDescription, _txtPrice;
    [SerializeField] private UI_CardDescriptionTextDisplay _descriptionDisplay;
    [SerializeField] private EditorDeck_BtnAddToDeck _btnAddToDeck;
    [SerializeField] private EditorDeck_BtnBuyCard _btnBuyCard;

    public void ShowCardInfo()
    {
        _imgCard.sprite = SpriteLib.Game.GetCardOpen(CardInfo.CardID);
        _txtAttack.text = CardInfo.GetCardAttack();
        _txtDefense.text = CardInfo.GetCardDefense();
        _txtDescription.text = CardInfo.Description;
        _txtPrice.text = CardInfo.GetCardPrice();

        // Switches the description background between its ability and no-ability sprites.
        if (CardInfo.HasAbility) { _descriptionDisplay.SetupAbility(); }
        else { _descriptionDisplay.SetupNoAbility(); }

        if (CardInfo.CanAddToDeck()) { _btnAddToDeck.SetToActive(); }
        else { _btnAddToDeck.SetToInactive(); }

        if (CardInfo.CanBuyCard()) { _btnBuyCard.SetToActive(); }
        else { _btnBuyCard.SetToInactive(); }

        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void SelfHide()
    {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_16);
        gameObject.SetActive(false);
    }
}
