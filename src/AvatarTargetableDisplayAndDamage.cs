/*
 * Makes an avatar a target for card abilities and applies their damage in two steps.
 * TargetableStateShow arms the overlay, and a click then goes through ListenerSelectedOverlay,
 * which picks the damage by targeting type, counts the pending animation and target in shared
 * GameValues and re-enables the fire overlay. ApplyDirectDamage, reached through
 * AvatarAnimListener, deals the stored damage and decrements the animation counter.
 */
using UnityEngine;

public class AvatarTargetableDisplayAndDamage : MonoBehaviour {

    [SerializeField]
    private GameObject targetOverlay;
    [SerializeField]
    private GameObject fireOverlay; 

    /// <summary>
    /// A click on the overlay does anything only while this is true.
    /// </summary>
    private bool isTargeted=false;
    private int pointsForDirectDamage=0;

    public void ListenerSelectedOverlay(){
        if (!isTargeted){
            return;
        }
        // This blocks further clicks until ApplyDirectDamage makes the button interactable again.
        gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;

        switch (GameValues.CurrentTargetingType){
            case EnumTargetingType.DealDamage:
                // Damage is queued only on the player's turn: 3 points for DealDamage and 1 for
                // SpreadDamage.
                if (GameValues.CurrentTurn == EnumTurns.Player) {
                    pointsForDirectDamage = 3;
                    DirectDamageShow(pointsForDirectDamage);
                }
                break;
            case EnumTargetingType.SpreadDamage:
                if (GameValues.CurrentTurn == EnumTurns.Player) {
                    pointsForDirectDamage = 1;
                    DirectDamageShow(pointsForDirectDamage);
                }
                break;
        }

    }



	public void TargetableStateShow(){

		isTargeted = true;
		targetOverlay.SetActive (true);

	}

	public void TargetableStateHide(){

		isTargeted = false;
		targetOverlay.SetActive (false);

	}

	public void DirectDamageShow(int damage){
        pointsForDirectDamage = damage;
        if (GameValues.CurrentTurn == EnumTurns.Player)
            GameValues.CardTargeting.TriggerAbilityAudio();
        // ApplyDirectDamage later reads these shared counters to decide when all queued work has
        // finished.
        GameValues.CardsExecAnimation++;
        GameValues.CurrentTargetsSelected++;

		// Switching the overlay off and then on re-enables it afresh even if it is already active.
		fireOverlay.SetActive (false);
		fireOverlay.SetActive (true);


	}


	public void ApplyDirectDamage(){
        gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
        UnityEngine.Debug.Log("Targeting card " + GameValues.CardTargeting);
        // Damage goes to the side opposite the targeting card's owner, with one call of 1 per
        // point, so 3 points make three calls.
        if (GameValues.CardTargeting.gameObject.GetComponent<Info>().Owner == EnumTurns.Player) {
            for (int i = 0; i < pointsForDirectDamage; i++) {
                CommandGameValues.ReduceAILifePoints(1, "daño hecho por targeting SPREEAD....");
            }            
        } else {
            for (int i = 0; i < pointsForDirectDamage; i++) {
                CommandGameValues.ReducePlayerLifePoints(1, "daño hecho por targeting SPREEAD....");
            }
        }
        GameValues.CardsExecAnimation--;
        // The fire overlay hides only once no targets remain selected, and on the AI turn combat
        // resumes only when every animation has also finished.
        if (GameValues.CurrentTargetsSelected == 0) {
            UnityEngine.Debug.Log("Cards executing ability... " + GameValues.CardsExecAnimation);
            if (GameValues.CardsExecAnimation == 0 && GameValues.CurrentTurn == EnumTurns.AI) {
                GameValues.CardTargeting.GetComponent<CardBtnListener>().CheckIfCombatAI();
            }
            fireOverlay.SetActive(false);
        }
    }
}
