using System.Collections.Generic;

/// <summary>
/// Forecasts a combat round the way FieldsCombat and the combat states resolve it, reading the
/// cards only: no value, flag or overlay is changed. Results are always counted for the AI: damage
/// to the player's life and player cards destroyed count for it, damage to the AI's life and AI
/// cards destroyed count against it.
/// </summary>
public class AICombat
{
	/// <summary>
	/// What one lane would give. Fights is false when the lane has no attacker or a frozen one;
	/// such a lane shows no animation in FieldsCombat.
	/// </summary>
	private class LaneForecast
	{
		public bool Fights;
		public int DamageToPlayer;
		public int DamageToAI;
		public bool AttackerDies;
		public bool DefenderDies;
		public int Score;
	}

	/// <summary>
	/// Sum of the lane scores of an AI attack, lane i of aiField against lane i of playerField
	/// (null for an empty slot). Zero or more means attack, negative means end the turn.
	/// A round where no AI card would fight gives -1: FieldsCombat would then start no combat
	/// animation, and only the end of those animations moves StateCombatAI on.
	/// </summary>
	public int ResultOfAllCombats(List<Info> aiField, List<Info> playerField)
	{
		if (aiField == null)
		{
			return -1;
		}

		int lanesFighting = 0;
		int result = 0;
		int damageToPlayer = 0;
		int damageToAI = 0;

		// As in FieldsCombat, lanes fight only up to the first empty attacker slot.
		int attackersAmount = getAttackersAmount(aiField);
		for (int i = 0; i < attackersAmount; i++)
		{
			LaneForecast lane = forecastLane(aiField[i], laneCard(playerField, i));
			if (!lane.Fights)
			{
				continue;
			}
			lanesFighting++;
			result += lane.Score;
			damageToPlayer += lane.DamageToPlayer;
			damageToAI += lane.DamageToAI;
		}

		if (lanesFighting == 0)
		{
			return -1;
		}

		// A round that ends the duel overrides the sum: one that brings the player to zero is
		// always fought, one that brings only the AI to zero never is.
		bool playerFalls = damageToPlayer > 0 && damageToPlayer >= GameValues.CurrentPlayerLifePoints;
		bool aiFalls = damageToAI > 0 && damageToAI >= GameValues.CurrentAILifePoints;
		if (playerFalls && !aiFalls && result < 0)
		{
			result = 0;
		}
		if (aiFalls && !playerFalls && result >= 0)
		{
			result = -1;
		}

		return result;
	}

	/// <summary>
	/// Score of a single lane, counted for the AI whichever side attacks; 0 when the attacker is
	/// missing or frozen.
	/// </summary>
	public int LaneResult(Info attackerCard, Info defenderCard)
	{
		return forecastLane(attackerCard, defenderCard).Score;
	}

	/// <summary>
	/// Follows FieldsCombat.railAttack step by step. Life damage is kept as one value per side that
	/// each later rule replaces, as calculateDirectDamage does. Card damage is what
	/// ApplyCombatDamage then takes off; a card left with resistance 0 or less dies.
	/// </summary>
	private LaneForecast forecastLane(Info attackerCard, Info defenderCard)
	{
		LaneForecast lane = new LaneForecast();

		if (attackerCard == null || attackerCard.IsFrozen())
		{
			return lane;
		}
		lane.Fights = true;

		int lifePointsToReduceAI = 0;
		int lifePointsToReducePlayer = 0;

		// No blocker, an unblockable attacker or a frozen blocker: the whole attack goes to the
		// opposing life and neither card is hurt.
		if (defenderCard == null || attackerCard.HasUnblockable || defenderCard.IsFrozen())
		{
			directDamage(attackerCard, attackerCard.Attack, ref lifePointsToReduceAI, ref lifePointsToReducePlayer);
			lane.DamageToAI = lifePointsToReduceAI;
			lane.DamageToPlayer = lifePointsToReducePlayer;
			lane.Score = lane.DamageToPlayer - lane.DamageToAI;
			return lane;
		}

		int attackerResistanceToReduce = defenderCard.Attack;
		int defenderResistanceToReduce = attackerCard.Attack;

		if (attackerCard.HasTrample && attackerCard.Attack > defenderCard.Resistance && !defenderCard.HasInmunity)
		{
			directDamage(attackerCard, attackerCard.Attack - defenderCard.Resistance, ref lifePointsToReduceAI, ref lifePointsToReducePlayer);
		}

		if (defenderCard.HasTrample && defenderCard.Attack > attackerCard.Resistance && !attackerCard.HasInmunity)
		{
			directDamage(defenderCard, defenderCard.Attack - attackerCard.Resistance, ref lifePointsToReduceAI, ref lifePointsToReducePlayer);
		}

		if (attackerCard.HasFirstStrike && attackerCard.Attack >= defenderCard.Resistance && !defenderCard.HasInmunity)
		{
			attackerResistanceToReduce = 0;
			directDamage(defenderCard, 0, ref lifePointsToReduceAI, ref lifePointsToReducePlayer);
		}

		if (defenderCard.HasFirstStrike && defenderCard.Attack >= attackerCard.Resistance && !attackerCard.HasInmunity)
		{
			defenderResistanceToReduce = 0;
			directDamage(attackerCard, 0, ref lifePointsToReduceAI, ref lifePointsToReducePlayer);
		}

		// Immunity cancels the hit; FieldsCombat then spends it, which is not done here.
		if (attackerCard.HasInmunity)
		{
			attackerResistanceToReduce = 0;
			directDamage(defenderCard, 0, ref lifePointsToReduceAI, ref lifePointsToReducePlayer);
		}

		if (defenderCard.HasInmunity)
		{
			defenderResistanceToReduce = 0;
			directDamage(attackerCard, 0, ref lifePointsToReduceAI, ref lifePointsToReducePlayer);
		}

		// Both cards carry the same life amounts, and only the card of the side whose turn it is
		// applies them, so each side's life loses them once.
		lane.DamageToAI = lifePointsToReduceAI;
		lane.DamageToPlayer = lifePointsToReducePlayer;
		lane.AttackerDies = attackerCard.Resistance - attackerResistanceToReduce <= 0;
		lane.DefenderDies = defenderCard.Resistance - defenderResistanceToReduce <= 0;

		lane.Score = lane.DamageToPlayer - lane.DamageToAI;
		if (lane.AttackerDies)
		{
			lane.Score += cardLoss(attackerCard);
		}
		if (lane.DefenderDies)
		{
			lane.Score += cardLoss(defenderCard);
		}
		return lane;
	}

	/// <summary>
	/// Same rule as FieldsCombat.calculateDirectDamage: the damage goes to the side opposite the
	/// card's owner and replaces the earlier value of that side.
	/// </summary>
	private void directDamage(Info card, int damage, ref int lifePointsToReduceAI, ref int lifePointsToReducePlayer)
	{
		if (card.Owner == EnumTurns.Player)
		{
			lifePointsToReduceAI = damage;
		}

		if (card.Owner == EnumTurns.AI)
		{
			lifePointsToReducePlayer = damage;
		}
	}

	/// <summary>
	/// A destroyed card is worth its attack plus its resistance before the fight: a gain for the AI
	/// when it is the player's, a loss when it is its own.
	/// </summary>
	private int cardLoss(Info card)
	{
		int worth = (card.Attack > 0 ? card.Attack : 0) + (card.Resistance > 0 ? card.Resistance : 0);
		return card.Owner == EnumTurns.Player ? worth : -worth;
	}

	private Info laneCard(List<Info> field, int index)
	{
		if (field == null || index < 0 || index >= field.Count)
		{
			return null;
		}
		return field[index];
	}

	/// <summary>
	/// Counts leading non-null slots, like FieldsCombat.getAttackersAmount.
	/// </summary>
	private int getAttackersAmount(List<Info> fieldAttacker)
	{
		int count = 0;
		for (int i = 0; i < fieldAttacker.Count; i++)
		{
			if (fieldAttacker[i] == null)
			{
				return count;
			}
			count = count + 1;
		}
		return count;
	}
}
