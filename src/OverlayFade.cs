/*
 * Drives one animated overlay on a card and counts running overlay animations in GameValues, so
 * combat continues only once every card has finished animating. Appear raises CardsExecAnimation,
 * or CardsCombating when the object's name contains "Ataque", and restarts the object; the end
 * handlers lower those counters. When both counters are zero during a combat state, the state
 * machine gets a FadeCallback for the side whose turn it is. On the AI turn, finished animations
 * also let the card's CardBtnListener check for AI combat.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayFade : MonoBehaviour
{
    [SerializeField] private UI_Card uiCard;
    [SerializeField] private Animator animComponent;
    private bool _appearing;
	private Color[] _appearingColor;

    public void Appear()
    {
        _appearing = true;

        if (!gameObject.name.Contains("Ataque")) {
            GameValues.CardsExecAnimation++;
        } else {
            GameValues.CardsCombating++;
        }

        // Deactivating and reactivating the object re-enables it, so its animation starts over
        // even if it was already showing.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public void Dissappear()
    {
        CheckAnimFilter("Disappear");
        _appearing = false;
        animComponent.CrossFade("Hiding", 0);
    }

    public void endAnimationForward()
    {
        // Ignored while disappearing, so only an appear cycle lowers the count it raised.
        if (!_appearing)
        {
            return;
        }
        
        GameValues.CardsExecAnimation--;
        CheckAnimFilter("Appear");

        canCombatIfEndAnim();
    }

    public void endAnimationReverse()
    {
        if (_appearing)
        {
            return;
        }

        canCombatIfEndAnim();

        if (GameValues.CardsExecAnimation == 0 && GameValues.CardsCombating == 0)
        {
            canChangePhase();
        }

        gameObject.SetActive(false);
    }

    public void endTriggerCombatAnimation()
    {
        GameValues.CardsCombating--;
        gameObject.SetActive(false);

        if (GameValues.CardsExecAnimation == 0 && GameValues.CardsCombating == 0)
        {
            canChangePhase();
        }
    }

    public void endDirectDamageAnimation()
    {
        GameValues.CardsExecAnimation--;

        // The card object sits two levels above this overlay. Its button, disabled when the
        // direct-damage overlay was shown, is re-enabled before the damage lands.
        transform.parent.transform.parent.GetComponent<Button>().interactable = true;
        transform.parent.transform.parent.GetComponent<UI_Card>().ApplyDirectDamage();

        canCombatIfEndAnim();
    }

    private void canChangePhase()
    {
        if (CheckCurrentState())
        {
            if (GameValues.CurrentTurn == EnumTurns.Player)
            {
                AppStateManager.state.OnCallback(EnumGameState.CombatPlayer, Callback.EnumStateCallbackFunctions.FadeCallback);
            }

            if (GameValues.CurrentTurn == EnumTurns.AI)
            {
                AppStateManager.state.OnCallback(EnumGameState.CombatAI, Callback.EnumStateCallbackFunctions.FadeCallback);
            }
        }
    }

    private void canCombatIfEndAnim()
    {
        // The AI combat check waits until no card is animating and neither side's life is zero.
        if (GameValues.CardsExecAnimation == 0 && (GameValues.CurrentTurn == EnumTurns.AI) && GameValues.CurrentAILifePoints != 0 && GameValues.CurrentPlayerLifePoints != 0)
        {
            transform.parent.transform.parent.GetComponent<CardBtnListener>().CheckIfCombatAI();
        }
    }

    private bool CheckCurrentState()
    {
        if (AppStateManager.CurrentState == EnumGameState.CombatAI || AppStateManager.CurrentState == EnumGameState.CombatPlayer)
        {
            return true;
        }
        return false;
    }

    private void CheckAnimFilter(string getColor)
    {
        bool estatusSwitch = false;

        Image[] overlayComponents = gameObject.GetComponentsInChildren<Image>();
        for (int i = 0; i < overlayComponents.Length; ++i)
        {
            if (getColor == "Appear") { estatusSwitch = false; }
            if (getColor == "Disappear") { estatusSwitch = true; }
            // "Appear" hides every Image under the overlay except the one named "filtro
            // principal", and "Disappear" shows them again. The search includes this object's own
            // Image.
            if (overlayComponents[i].gameObject.name != "filtro principal") { overlayComponents[i].enabled = estatusSwitch; }
        }
    }
}
