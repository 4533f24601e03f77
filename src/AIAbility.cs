using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uses the abilities of the AI cards on the field. CardAbility.ActivateAbility marks the ability
/// spent and applies every effect that needs no target; for the targeting abilities it returns
/// early for an AI owner, so the AI picks the targets and applies the effect here, the same way
/// CardBtnListener and AvatarTargetableDisplayAndDamage apply a player's pick. The AI has no
/// channeling points: its abilities cost nothing.
/// </summary>
public class AIAbility
{
	/// <summary>
	/// The damage of DEAL_DAMAGE_ONE_TARGET, the same 3 points a player's pick deals.
	/// </summary>
	private const int DEAL_DAMAGE_POINTS = 3;

	/// <summary>
	/// TARGET_ONETURN_BUFFALLY, as CardBtnListener applies it: +2 attack and +3 resistance until
	/// GameValues.CheckAbilitiesAndRemove reverts it at the end of the turn.
	/// </summary>
	private const int ONE_TURN_BUFF_ATTACK = 2;
	private const int ONE_TURN_BUFF_RESISTANCE = 3;

	/// <summary>
	/// The largest resistance a BUFF_SELF card gives up (card 44, -2 in CardAbility.SetUpAbility).
	/// The AI only uses BUFF_SELF when the card keeps at least one point after it.
	/// </summary>
	private const int BUFF_SELF_MAX_RESISTANCE_COST = 2;

	/// <summary>
	/// Direct damage chosen for one target during a call. All damage aimed at the same target is
	/// shown once, at the end of the call: each show starts an animation that counts up
	/// GameValues.CardsExecAnimation and applies its points once when it ends, so a second show on
	/// the same target would restart the animation and leave the counter above zero.
	/// </summary>
	private class PendingDamage
	{
		public Info Target;
		public int Points;
		public UI_Card Caster;
	}

	private AISummon aiSummon;

	private List<PendingDamage> pendingCardDamage = new List<PendingDamage>();
	private int pendingAvatarDamage;
	private UI_Card avatarDamageCaster;

	public AIAbility(AISummon aiSummon)
	{
		this.aiSummon = aiSummon;
	}

	/// <summary>
	/// aiField and playerField are the five-slot field lists, null for empty slots. Each AI card on
	/// the field whose ability can be activated now (CardAbility.CanActivateAbility) and that is
	/// not frozen is used when its effect does something, in this order:
	/// 1. SPECIAL_SUMMON, when the hand holds a card: the card AISummon picks is summoned with
	///    GameValues.SpecialSummonAIisActivated set, and nothing else is done in this call.
	///    CardBtnListener clears the flag when the card lands and calls this again.
	/// 2. Freezes: FREEZE_ONE_TARGET, FREEZE_ALL_NEARBY, TARGET_FREEZE_UP_TO_TWO.
	/// 3. Direct damage: DEAL_DAMAGE_ONE_TARGET, SPREAD_DAMAGE.
	/// 4. The AI's own side: PUMP_WHEN_ALONE, BUFF_SELF, BUFF_ALL_ALLIES, INMUNITY, TRAMPLE,
	///    FIRST_STRIKE, INMUNITY_TO_NEARBY_ALLIES, TARGET_INMUNITY_TO_ALLY, TARGET_ONETURN_BUFFALLY,
	///    UNBLOCKABLE (after the freezes, which may already have opened its lane).
	/// Within a step cards go left to right.
	/// </summary>
	public void CardsActiveAbilities(List<Info> aiField, List<Info> playerField)
	{
		pendingCardDamage.Clear();
		pendingAvatarDamage = 0;
		avatarDamageCaster = null;
		bool used = false;

		// 1. Special summon
		for (int i = 0; i < aiField.Count; i++)
		{
			CardAbility ability = usableAbility(aiField[i]);
			if (ability != null && ability.AbilityID == GameConstants.EnumAbilities.SPECIAL_SUMMON)
			{
				if (specialSummon(aiField[i], ability, aiField, playerField))
				{
					return;
				}
			}
		}

		// 2. Freezes
		for (int i = 0; i < aiField.Count; i++)
		{
			CardAbility ability = usableAbility(aiField[i]);
			if (ability == null)
			{
				continue;
			}
			switch (ability.AbilityID)
			{
				case GameConstants.EnumAbilities.FREEZE_ONE_TARGET:
					used |= freezeOneTarget(aiField[i], ability, playerField);
					break;
				case GameConstants.EnumAbilities.FREEZE_ALL_NEARBY:
					used |= freezeAllNearby(aiField[i], ability, playerField);
					break;
				case GameConstants.EnumAbilities.TARGET_FREEZE_UP_TO_TWO:
					used |= freezeUpToTwo(aiField[i], ability, playerField);
					break;
			}
		}

		// 3. Direct damage
		for (int i = 0; i < aiField.Count; i++)
		{
			CardAbility ability = usableAbility(aiField[i]);
			if (ability == null)
			{
				continue;
			}
			switch (ability.AbilityID)
			{
				case GameConstants.EnumAbilities.DEAL_DAMAGE_ONE_TARGET:
					used |= dealDamageOneTarget(aiField[i], ability, playerField);
					break;
				case GameConstants.EnumAbilities.SPREAD_DAMAGE:
					used |= spreadDamage(aiField[i], ability, playerField);
					break;
			}
		}

		// 4. Own side
		for (int i = 0; i < aiField.Count; i++)
		{
			CardAbility ability = usableAbility(aiField[i]);
			if (ability == null)
			{
				continue;
			}
			switch (ability.AbilityID)
			{
				case GameConstants.EnumAbilities.PUMP_WHEN_ALONE:
				case GameConstants.EnumAbilities.BUFF_ALL_ALLIES:
				case GameConstants.EnumAbilities.INMUNITY:
				case GameConstants.EnumAbilities.TRAMPLE:
				case GameConstants.EnumAbilities.FIRST_STRIKE:
					// CheckAbilityRestrictions already asks what these need (alone on the field,
					// or an ally to buff); they last or wait to be spent, so they are used at once.
					activate(aiField[i], ability);
					used = true;
					break;
				case GameConstants.EnumAbilities.BUFF_SELF:
					if (aiField[i].Resistance > BUFF_SELF_MAX_RESISTANCE_COST)
					{
						activate(aiField[i], ability);
						used = true;
					}
					break;
				case GameConstants.EnumAbilities.INMUNITY_TO_NEARBY_ALLIES:
					used |= inmunityToNearbyAllies(aiField[i], ability, aiField);
					break;
				case GameConstants.EnumAbilities.TARGET_INMUNITY_TO_ALLY:
					used |= inmunityToAlly(aiField[i], ability, aiField);
					break;
				case GameConstants.EnumAbilities.TARGET_ONETURN_BUFFALLY:
					used |= oneTurnBuffAlly(aiField[i], ability, aiField);
					break;
				case GameConstants.EnumAbilities.UNBLOCKABLE:
					used |= unblockable(aiField[i], ability, playerField);
					break;
			}
		}

		if (!used)
		{
			return;
		}

		showPendingDamage();

		// Every ActivateAbility and every avatar show changes the count of picks. It is left at
		// zero, which AvatarTargetableDisplayAndDamage.ApplyDirectDamage needs to move the AI on to
		// combat.
		GameValues.CurrentTargetsSelected = 0;
	}

	/// <summary>
	/// The ability of an AI card on the field that can be activated now, or null.
	/// </summary>
	private CardAbility usableAbility(Info card)
	{
		if (card == null || card.IsEmpty() || card.Owner != EnumTurns.AI)
		{
			return null;
		}
		if (!card.IsCardOnField() || card.IsFrozen() || card.IsDead() || card.Resistance <= 0)
		{
			return null;
		}
		CardAbility ability = card.GetComponent<CardAbility>();
		if (ability == null || !ability.CanActivateAbility())
		{
			return null;
		}
		return ability;
	}

	/// <summary>
	/// ActivateAbility plays the ability sound for the AI and marks the ability Used (Active for
	/// the keywords). The acting card is recorded as the targeting card, as ActivateAbility does for
	/// a player's targeting ability.
	/// </summary>
	private UI_Card activate(Info card, CardAbility ability)
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log("AIAbility: " + card + " uses " + ability.AbilityID);
		}
		ability.ActivateAbility();
		UI_Card caster = card.GetComponent<UI_Card>();
		GameValues.CardTargeting = caster;
		return caster;
	}

	#region Special summon

	private bool specialSummon(Info card, CardAbility ability, List<Info> aiField, List<Info> playerField)
	{
		List<Info> hand = BoardCardPositionLibrary.StaticInstance.HandAICardsList();
		Info cardToSummon = aiSummon.SelectCardToSummon(hand, aiField, playerField);
		if (cardToSummon == null)
		{
			return false;
		}
		CardBtnListener listener = cardToSummon.GetComponent<CardBtnListener>();
		if (listener == null)
		{
			return false;
		}

		activate(card, ability);
		GameValues.SpecialSummonAIisActivated = true;
		GameValues.CardsSummonedInCurrentTurnBySpecialAbility++;
		listener.SummonCardAI();
		return true;
	}

	#endregion

	#region Freezes

	/// <summary>
	/// Freezes the unfrozen player card with the highest attack: it can neither block this turn
	/// nor attack on the player's next one.
	/// </summary>
	private bool freezeOneTarget(Info card, CardAbility ability, List<Info> playerField)
	{
		Info target = strongestUnfrozen(playerField, null);
		if (target == null)
		{
			return false;
		}
		activate(card, ability);
		freeze(target);
		return true;
	}

	/// <summary>
	/// CardAbility freezes the player cards in this card's lane and the two beside it itself; it is
	/// used when one of them is not frozen yet.
	/// </summary>
	private bool freezeAllNearby(Info card, CardAbility ability, List<Info> playerField)
	{
		int position = card.PositionInField;
		bool anyToFreeze = false;
		for (int lane = position - 1; lane <= position + 1; lane++)
		{
			if (lane < 0 || lane >= playerField.Count)
			{
				continue;
			}
			if (isOnField(playerField[lane]) && !playerField[lane].IsFrozen())
			{
				anyToFreeze = true;
			}
		}
		if (!anyToFreeze)
		{
			return false;
		}
		activate(card, ability);
		return true;
	}

	/// <summary>
	/// ActivateAbility does not return early for this one: it highlights the player's field and its
	/// Update waits for one pick (when the player has a single card) or two. The AI freezes the
	/// two strongest unfrozen cards; the count of picks is set at the end of the call.
	/// </summary>
	private bool freezeUpToTwo(Info card, CardAbility ability, List<Info> playerField)
	{
		Info first = strongestUnfrozen(playerField, null);
		if (first == null)
		{
			return false;
		}
		activate(card, ability);
		freeze(first);

		Info second = strongestUnfrozen(playerField, first);
		if (second != null)
		{
			freeze(second);
		}
		return true;
	}

	/// <summary>
	/// Same effect as a player's FreezeOneCard/FreezeTwoCard pick in CardBtnListener.
	/// </summary>
	private void freeze(Info target)
	{
		UI_Card targetUI = target.GetComponent<UI_Card>();
		target.IsTargeteable = false;
		targetUI.TargetableStateHide();

		target.CardStat = Info.Stat.frozen;
		targetUI.ShowFrozenState();

		CardsWithStateSetted stateSettedFreeze = new CardsWithStateSetted(GameValues.CurrentTurnNumber, 2, EnumCardStateTypes.Frozen, target, 0);
		GameValues.LCardWithStateSetted.Add(stateSettedFreeze);
	}

	/// <summary>
	/// Highest attack, then highest resistance, then the leftmost lane.
	/// </summary>
	private Info strongestUnfrozen(List<Info> playerField, Info except)
	{
		Info best = null;
		for (int i = 0; i < playerField.Count; i++)
		{
			Info candidate = playerField[i];
			if (!isOnField(candidate) || candidate.IsFrozen() || candidate == except)
			{
				continue;
			}
			if (best == null || candidate.Attack > best.Attack || (candidate.Attack == best.Attack && candidate.Resistance > best.Resistance))
			{
				best = candidate;
			}
		}
		return best;
	}

	#endregion

	#region Direct damage

	/// <summary>
	/// 3 points to the player's avatar when they finish the player; otherwise to the player card
	/// with the highest attack that they destroy; otherwise to the avatar.
	/// </summary>
	private bool dealDamageOneTarget(Info card, CardAbility ability, List<Info> playerField)
	{
		UI_Card caster = activate(card, ability);

		Info target = null;
		if (playerLifeLeft() > DEAL_DAMAGE_POINTS)
		{
			target = strongestDestroyable(playerField, DEAL_DAMAGE_POINTS);
		}

		if (target == null)
		{
			addAvatarDamage(DEAL_DAMAGE_POINTS, caster);
		}
		else
		{
			addCardDamage(target, DEAL_DAMAGE_POINTS, caster);
		}
		return true;
	}

	/// <summary>
	/// As many 1-point hits as the card's attack (CardAbility sets TargetsTotalAmount to it). All of
	/// them go to the avatar when that finishes the player. Otherwise they destroy player cards,
	/// the highest attack first among those the points left can still destroy, and the rest goes to
	/// the avatar.
	/// </summary>
	private bool spreadDamage(Info card, CardAbility ability, List<Info> playerField)
	{
		int points = card.Attack;
		if (points <= 0)
		{
			return false;
		}
		UI_Card caster = activate(card, ability);

		if (playerLifeLeft() <= points)
		{
			addAvatarDamage(points, caster);
			return true;
		}

		int pointsLeft = points;
		Info target = strongestDestroyable(playerField, pointsLeft);
		while (target != null)
		{
			int resistanceLeft = resistanceAfterPendingDamage(target);
			addCardDamage(target, resistanceLeft, caster);
			pointsLeft -= resistanceLeft;
			target = strongestDestroyable(playerField, pointsLeft);
		}

		if (pointsLeft > 0)
		{
			addAvatarDamage(pointsLeft, caster);
		}
		return true;
	}

	/// <summary>
	/// The player card with the highest attack (leftmost on ties) that the points destroy, leaving
	/// out cards with immunity (it would absorb the whole hit) and cards the damage already chosen
	/// in this call destroys.
	/// </summary>
	private Info strongestDestroyable(List<Info> playerField, int points)
	{
		Info best = null;
		for (int i = 0; i < playerField.Count; i++)
		{
			Info candidate = playerField[i];
			if (!isOnField(candidate) || candidate.HasInmunity)
			{
				continue;
			}
			int resistanceLeft = resistanceAfterPendingDamage(candidate);
			if (resistanceLeft <= 0 || resistanceLeft > points)
			{
				continue;
			}
			if (best == null || candidate.Attack > best.Attack)
			{
				best = candidate;
			}
		}
		return best;
	}

	private int playerLifeLeft()
	{
		return GameValues.CurrentPlayerLifePoints - pendingAvatarDamage;
	}

	private int resistanceAfterPendingDamage(Info card)
	{
		for (int i = 0; i < pendingCardDamage.Count; i++)
		{
			if (pendingCardDamage[i].Target == card)
			{
				return card.Resistance - pendingCardDamage[i].Points;
			}
		}
		return card.Resistance;
	}

	private void addCardDamage(Info target, int points, UI_Card caster)
	{
		for (int i = 0; i < pendingCardDamage.Count; i++)
		{
			if (pendingCardDamage[i].Target == target)
			{
				pendingCardDamage[i].Points += points;
				pendingCardDamage[i].Caster = caster;
				return;
			}
		}
		pendingCardDamage.Add(new PendingDamage { Target = target, Points = points, Caster = caster });
	}

	private void addAvatarDamage(int points, UI_Card caster)
	{
		pendingAvatarDamage += points;
		avatarDamageCaster = caster;
	}

	/// <summary>
	/// One show per target. GameValues.CardTargeting is set to the acting AI card before each show:
	/// AvatarTargetableDisplayAndDamage.ApplyDirectDamage reads its owner to know whose life to
	/// reduce, and calls CheckIfCombatAI on it when the last animation ends.
	/// </summary>
	private void showPendingDamage()
	{
		for (int i = 0; i < pendingCardDamage.Count; i++)
		{
			GameValues.CardTargeting = pendingCardDamage[i].Caster;
			pendingCardDamage[i].Target.GetComponent<UI_Card>().DirectDamageStateShow(pendingCardDamage[i].Points);
		}

		if (pendingAvatarDamage > 0)
		{
			GameValues.CardTargeting = avatarDamageCaster;
			BoardGameObjects.StaticInstance.PlayerTarget.DirectDamageShow(pendingAvatarDamage);
		}
	}

	#endregion

	#region Own side

	/// <summary>
	/// CardAbility gives immunity to the allies in the slots beside this card; it is used when one
	/// of them has none yet.
	/// </summary>
	private bool inmunityToNearbyAllies(Info card, CardAbility ability, List<Info> aiField)
	{
		int position = card.PositionInField;
		bool anyToProtect = false;
		for (int lane = position - 1; lane <= position + 1; lane += 2)
		{
			if (lane < 0 || lane >= aiField.Count)
			{
				continue;
			}
			if (isOnField(aiField[lane]) && !aiField[lane].HasInmunity)
			{
				anyToProtect = true;
			}
		}
		if (!anyToProtect)
		{
			return false;
		}
		activate(card, ability);
		return true;
	}

	/// <summary>
	/// Gives immunity to the ally with the highest attack that has none, as CardBtnListener's
	/// InmunityToAlly pick does.
	/// </summary>
	private bool inmunityToAlly(Info card, CardAbility ability, List<Info> aiField)
	{
		Info target = null;
		for (int i = 0; i < aiField.Count; i++)
		{
			Info candidate = aiField[i];
			if (!isOnField(candidate) || candidate == card || candidate.HasInmunity)
			{
				continue;
			}
			if (target == null || candidate.Attack > target.Attack)
			{
				target = candidate;
			}
		}
		if (target == null)
		{
			return false;
		}

		activate(card, ability);
		target.IsTargeteable = false;
		target.GetComponent<UI_Card>().TargetableStateHide();
		target.GetComponent<UI_Card>().InmunityStateShow();
		target.HasInmunity = true;
		return true;
	}

	/// <summary>
	/// Buffs, for this turn, the unfrozen ally with the highest attack, as CardBtnListener's
	/// OneTurnBuff pick does. A frozen ally does not fight this turn, so it is never chosen.
	/// </summary>
	private bool oneTurnBuffAlly(Info card, CardAbility ability, List<Info> aiField)
	{
		Info target = null;
		for (int i = 0; i < aiField.Count; i++)
		{
			Info candidate = aiField[i];
			if (!isOnField(candidate) || candidate == card || candidate.IsFrozen())
			{
				continue;
			}
			if (target == null || candidate.Attack > target.Attack)
			{
				target = candidate;
			}
		}
		if (target == null)
		{
			return false;
		}

		activate(card, ability);
		target.IsTargeteable = false;
		target.GetComponent<UI_Card>().TargetableStateHide();
		// The record keeps the resistance before the buff, which the revert goes back to.
		CardsWithStateSetted stateSetted = new CardsWithStateSetted(GameValues.CurrentTurnNumber, 1, EnumCardStateTypes.Buff, target, target.Resistance);

		target.Attack += ONE_TURN_BUFF_ATTACK;
		target.Resistance += ONE_TURN_BUFF_RESISTANCE;
		target.GetComponent<UI_Card>().DisplayInfo();

		GameValues.LCardWithStateSetted.Add(stateSetted);
		return true;
	}

	/// <summary>
	/// Unblockable lasts only this turn and the ability is then spent, so it is kept until an
	/// unfrozen player card stands in this card's lane.
	/// </summary>
	private bool unblockable(Info card, CardAbility ability, List<Info> playerField)
	{
		int lane = card.PositionInField;
		if (lane < 0 || lane >= playerField.Count)
		{
			return false;
		}
		if (!isOnField(playerField[lane]) || playerField[lane].IsFrozen())
		{
			return false;
		}
		activate(card, ability);
		return true;
	}

	#endregion

	/// <summary>
	/// A card that is on the field and still standing.
	/// </summary>
	private bool isOnField(Info card)
	{
		return card != null && !card.IsEmpty() && !card.IsDead() && card.Resistance > 0;
	}
}
