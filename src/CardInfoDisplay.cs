/*
 * Shows a card's attack, defense, description and image, and offers one action. ShowforSummon and
 * ShowforAbility each store a callback and enable the matching button only when the action is
 * allowed. The button listeners hide the panel and run the stored callback, and the ability path
 * also spends the player's magic points.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardInfoDisplay : MonoBehaviour
{
    [SerializeField]
    private Text _lblCardAttack;
    [SerializeField]
    private Text _lblCardDefense;
    [SerializeField]
    private Text _lblCardDescription;
    [SerializeField]
    private Image _imgCard;
    [SerializeField]
    private UI_CardDescriptionTextDisplay _uiCardDescription;
    [SerializeField]
    private UI_CardButtonDisplay _uiBtnSummon;
    [SerializeField]
    private UI_CardButtonDisplay _uiBtnAbility;

    private Callback _summonCallback;
    private Callback _abilityCallback;

    public void ShowforSummon(Callback summonCallback, bool allowAction, Info cardInfo){
        gameObject.SetActive(true);
        _summonCallback = summonCallback;
        _lblCardAttack.text = cardInfo.GetCardAttack();
        _lblCardDefense.text = cardInfo.GetCardDefense();
        _lblCardDescription.text = cardInfo.Description;
        _imgCard.sprite = cardInfo.InteractionSprite;

        // Both buttons are reset first so that a button enabled by an earlier showing does not
        // carry over.
        _uiBtnSummon.SetInactive();
        _uiBtnAbility.SetInactive();

        if (allowAction){
          _uiBtnSummon.SetActive();
        }

        // The description layout follows HasAbility whatever allowAction is, while the summon
        // button depends only on allowAction.
        if (cardInfo.HasAbility)
            _uiCardDescription.SetupAbility();
        else
        {
            _uiCardDescription.SetupNoAbility();
        }
    }

    public void ShowforAbility(Callback abilityCallback, bool allowAction, Info cardInfo)
    {
        gameObject.SetActive(true);
        _abilityCallback = abilityCallback;
        _lblCardAttack.text = cardInfo.GetCardAttack();
        _lblCardDefense.text = cardInfo.GetCardDefense();
        _lblCardDescription.text = cardInfo.Description;
        _imgCard.sprite = cardInfo.InteractionSprite;

        _uiBtnSummon.SetInactive();
        _uiBtnAbility.SetInactive();

        // A card without an ability returns early, so its ability button stays inactive even when
        // allowAction is true.
        if (cardInfo.HasAbility)
            _uiCardDescription.SetupAbility();
        else
        {
            _uiBtnAbility.SetInactive();
            _uiCardDescription.SetupNoAbility();
            return;
        }

        if (allowAction)
        {
            _uiBtnAbility.SetActive();
        }


    }

    public void ListenerHideThisShit() {
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_16);
        gameObject.SetActive(false);
    }
    public void ListenerSummon() {
        ListenerHideThisShit();
        _summonCallback.doCallback(string.Empty);
    }
    public void ListenerAbility() {
        ListenerHideThisShit();
        _abilityCallback.doCallback(string.Empty);
        // On this path, the magic points are reduced after the ability callback has run.
        CommandGameValues.ReducePlayerMagicPoints("***REDUCIDO DESDE CADR INFO DISPLAY");
    }
    public void nada() { }
}
