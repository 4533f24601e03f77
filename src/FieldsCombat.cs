/*
 * Resolves one combat round between two fields, pairing the cards lane by lane at the same index.
 * For each pair, railAttack works out the resistance each card loses and the life each side loses,
 * applying unblockable, trample, first strike and immunity in that order. It then passes those
 * numbers to each card's UI_Card.ShowCombatAnimation. Apart from clearing immunity flags, nothing
 * here lowers resistance or life directly.
 */
using UnityEngine;

public class FieldsCombat {
  private static readonly string CN = OMUtilities.DebugClassNameLabel<FieldsCombat>(0, null);
  private int attackerResistanceToReduce;
  private int defenderResistanceToReduce;
  private int lifePointsToReducePlayer;
  private int lifePointsToReduceAI;
  public FieldsCombat (Info[] fieldAttacker, Info[] fieldDefender) {
    Debug.Log("STARTING COMBAT");

    // The count stops at the first empty attacker slot, so a card placed after a gap never
    // attacks. For example, [A, B, null, D] gives 2, and only lanes 0 and 1 fight.
    int fieldTotalLimit = getAttackersAmount(fieldAttacker);

    for (int i = 0; i < fieldTotalLimit; i++) {
      railAttack(fieldAttacker[i], fieldDefender[i]);
    }
  }

  public void railAttack (Info attackerCard, Info defenderCard) {
    // The fields are shared by every lane, so they are reset here; otherwise one lane's damage
    // would carry into the next lane's animation.
    attackerResistanceToReduce = defenderResistanceToReduce = 0;
    lifePointsToReducePlayer = lifePointsToReduceAI = 0;

   // A missing or frozen attacker makes the lane do nothing, with no animation.
   if(attackerCard == null || attackerCard.IsFrozen()) {
      return;
    }

    // This is a direct hit: the full attack goes to the opposing side's life, and only the
    // attacker animates, with zero resistance loss.
    if(defenderCard == null || attackerCard.HasUnblockable || defenderCard.IsFrozen()) {
      calculateDirectDamage(attackerCard, attackerCard.Attack); 
      attackerCard.GetComponent<UI_Card>().ShowCombatAnimation(0, lifePointsToReduceAI, lifePointsToReducePlayer);
      return;
    }

    // By default both cards trade blows: each loses resistance equal to the other's attack.
    attackerResistanceToReduce = defenderCard.Attack;
    defenderResistanceToReduce = attackerCard.Attack;

    // Trample sends the excess over the defender's resistance to life; attack 5 against resistance
    // 3 sends 2. An immune defender stops it.
    if(attackerCard.HasTrample && attackerCard.Attack > defenderCard.Resistance && !defenderCard.HasInmunity) {
      int trampleDamage = attackerCard.Attack - defenderCard.Resistance;

      if(ProjectValues.AllowDebugging) {
        Debug.Log(CN + attackerCard + " <color=olive>Trample</color> will deal " + trampleDamage + " to " + defenderCard.Owner + "!");
      }
      calculateDirectDamage(attackerCard, trampleDamage);
    }

    // calculateDirectDamage overwrites rather than adds. The defender's trample is keyed to the
    // defender's owner, so it damages the attacker's side.
    if(defenderCard.HasTrample && defenderCard.Attack > attackerCard.Resistance && !attackerCard.HasInmunity) {
      int trampleDamage = defenderCard.Attack - attackerCard.Resistance;

      if(ProjectValues.AllowDebugging) {
        Debug.Log(CN + defenderCard + " <color=olive>Trample</color> will deal " + trampleDamage + " to " + attackerCard.Owner + "!");
      }
      calculateDirectDamage(defenderCard, trampleDamage);
    }

    // A lethal first strike removes the attacker's resistance loss. Passing the defender with 0
    // also cancels any trample damage the defender set against the attacker's side.
    if(attackerCard.HasFirstStrike && attackerCard.Attack >= defenderCard.Resistance && !defenderCard.HasInmunity) {
      if(ProjectValues.AllowDebugging) {
        Debug.Log(CN + attackerCard + " <color=lightblue>FirstStrike</color> kills " + defenderCard + " without retaliation.");
      }
      attackerResistanceToReduce = 0;
      calculateDirectDamage(defenderCard, 0);
    }

    if(defenderCard.HasFirstStrike && defenderCard.Attack >= attackerCard.Resistance && !attackerCard.HasInmunity) {
      if(ProjectValues.AllowDebugging) {
        Debug.Log(CN + defenderCard + " <color=lightblue>FirstStrike</color> kills " + attackerCard + " without retaliation.");
      }
      defenderResistanceToReduce = 0;
      calculateDirectDamage(attackerCard, 0);
    }

    // Immunity absorbs one hit. It zeroes the card's resistance loss, cancels the opponent's
    // trample toward its side, and is then used up, with its UI marker hidden.
    if(attackerCard.HasInmunity) {
      if(ProjectValues.AllowDebugging) {
        Debug.Log(CN + "<color=yellow>Inmunity</color> saves " + attackerCard + " from a hit.");
      }
      attackerResistanceToReduce = 0;
      calculateDirectDamage(defenderCard, 0);
      attackerCard.HasInmunity = false;
      attackerCard.GetComponent<UI_Card>().InmunityStateHide();
    }

    if(defenderCard.HasInmunity) {
      if(ProjectValues.AllowDebugging) {
        Debug.Log(CN + "<color=yellow>Inmunity</color> saves " + defenderCard + " from a hit.");
      }
      defenderResistanceToReduce = 0;
      calculateDirectDamage(attackerCard, 0);
      defenderCard.HasInmunity = false;
      defenderCard.GetComponent<UI_Card>().InmunityStateHide();
    }

    // Both cards get the same life figures but each gets its own resistance loss.
    attackerCard.GetComponent<UI_Card>().ShowCombatAnimation(attackerResistanceToReduce, lifePointsToReduceAI, lifePointsToReducePlayer);
    defenderCard.GetComponent<UI_Card>().ShowCombatAnimation(defenderResistanceToReduce, lifePointsToReduceAI, lifePointsToReducePlayer);
}
  /// <summary>
  /// Damage is keyed by the card's owner: a Player card sets AI life loss and an AI card sets
  /// Player life loss. A later call for the same owner replaces the earlier value.
  /// </summary>
  private void calculateDirectDamage(Info attackerCard, int damage) {
    if(attackerCard.Owner == EnumTurns.Player) {
      lifePointsToReduceAI = damage;
    }

    if(attackerCard.Owner == EnumTurns.AI) {
      lifePointsToReducePlayer = damage;
    }
  }

  private int getAttackersAmount(Info[] fieldAttacker) {
    int count = 0;
    for(int i = 0; i < fieldAttacker.Length; i++) {
      if(fieldAttacker[i] == null) {
        return count;
      } else {
        count = count + 1;
      }
    }
    return count;
  }
}
