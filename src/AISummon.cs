using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses the hand card the AI summons. The enemy's combo table comes first; otherwise the card
/// that does best in the lane it lands in.
/// </summary>
public class AISummon
{
	private AICombat aiCombat;

	public AISummon(AICombat aiCombat)
	{
		this.aiCombat = aiCombat;
	}

	/// <summary>
	/// hand, aiField and playerField are the five-slot lists of BoardCardPositionLibrary, with null
	/// for empty slots. Returns null only when the hand holds no card.
	/// 1. If the current enemy has combos (Combo.Owner equal to the enemy value) and the hand holds
	///    one, the strongest combo is played: its first card id found in the hand, in the order the
	///    combo lists them.
	/// 2. Otherwise each card is scored in the lane it would take (the first free AI slot, where
	///    SummonCardAI puts it) against the player's card in that lane: its own attack this turn
	///    plus the opposing card's attack on the player's next turn, both as AICombat counts them.
	///    The best score wins; ties go to the higher attack plus resistance, then to the card
	///    nearest the left of the hand.
	/// </summary>
	public Info SelectCardToSummon(List<Info> hand, List<Info> aiField, List<Info> playerField)
	{
		List<Info> cards = hand.FindAll(card => card != null);
		if (cards.Count == 0)
		{
			return null;
		}

		Info comboCard = cardOfStrongestCombo(cards);
		if (comboCard != null)
		{
			return comboCard;
		}

		int lane = firstFreeLane(aiField);
		Info opposingCard = null;
		if (lane >= 0 && playerField != null && lane < playerField.Count)
		{
			opposingCard = playerField[lane];
		}

		Info bestCard = null;
		int bestScore = 0;
		int bestStats = 0;
		for (int i = 0; i < cards.Count; i++)
		{
			int score = 0;
			// A full field leaves no lane to judge; the stats alone decide then.
			if (lane >= 0)
			{
				score = aiCombat.LaneResult(cards[i], opposingCard) + aiCombat.LaneResult(opposingCard, cards[i]);
			}
			int stats = cards[i].Attack + cards[i].Resistance;

			if (bestCard == null || score > bestScore || (score == bestScore && stats > bestStats))
			{
				bestCard = cards[i];
				bestScore = score;
				bestStats = stats;
			}
		}

		if (ProjectValues.AllowDebugging)
		{
			Debug.Log("AISummon: " + bestCard + " in lane " + lane + " (score " + bestScore + ")");
		}

		return bestCard;
	}

	/// <summary>
	/// The combo table is filled by ComboListInit.Start and holds combos of one enemy, so it is
	/// filtered by Owner and is null-safe when the table is not there.
	/// </summary>
	private Info cardOfStrongestCombo(List<Info> cards)
	{
		Combo[] allCombos = CombosLibrary.CombosFernando;
		if (allCombos == null)
		{
			return null;
		}

		List<Combo> enemyCombos = new List<Combo>();
		for (int i = 0; i < allCombos.Length; i++)
		{
			if (allCombos[i] != null && allCombos[i].aCardIds != null && allCombos[i].aCardIds.Length > 0 && allCombos[i].Owner == (int)GameValues.CurrentEnemy)
			{
				enemyCombos.Add(allCombos[i]);
			}
		}

		if (enemyCombos.Count == 0)
		{
			return null;
		}

		List<Combo> combosInHand = CombosFunctions.CheckCombosInHand(enemyCombos.ToArray(), cards);
		if (combosInHand.Count == 0)
		{
			return null;
		}

		Combo strongest = CombosFunctions.GetStrongestCombo(combosInHand);
		for (int j = 0; j < strongest.aCardIds.Length; j++)
		{
			for (int k = 0; k < cards.Count; k++)
			{
				if (cards[k].CardInfo.ID == strongest.aCardIds[j])
				{
					if (ProjectValues.AllowDebugging)
					{
						Debug.Log("AISummon: combo " + strongest.Tag + " plays " + cards[k]);
					}
					return cards[k];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// First empty slot of the AI field, or -1 when all are taken.
	/// </summary>
	private int firstFreeLane(List<Info> aiField)
	{
		if (aiField == null)
		{
			return 0;
		}
		for (int i = 0; i < aiField.Count; i++)
		{
			if (aiField[i] == null)
			{
				return i;
			}
		}
		return aiField.Count < GameConstants.RAILS_ON_FIELD ? aiField.Count : -1;
	}
}
