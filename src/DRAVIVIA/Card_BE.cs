/*
 * Holds a card record for the SQLite store and converts a ZALDARO.Card_BE into it. The text deck
 * type becomes a collection number and the text rarity becomes 1–3. Price and unblock limits are
 * then looked up from GameConstants.Rarities by that rarity.
 */
using System;

using SQLite;
using UnityEngine;


namespace DRAVIVIA
{
	public class Card_BE : MasterBE
	{
		public Card_BE ()
		{
		}
		
		public string name { get; set; }
		public string description { get; set; }
		public int attack_points { get; set; }
		public int defense_points { get; set; }
		public int id_ability { get; set; }
		public int collection { get; set; }
		public int rarity { get; set; }     // 1: Comun; 2:UnComun; 3:Rara

		[Ignore]
		public int MaxUnblocks
		{
			get
			{
				// Indexes GameConstants.Rarities by the raw rarity value, so rarity must be a
				// valid key there.
				return GameConstants.Rarities[rarity].MaxUnblocks;
			}
		}
		
		[Ignore]
		public int CardPrice
		{
			get
			{
				return GameConstants.Rarities[rarity].Price;
			}
		}

		public static implicit operator Card_BE (ZALDARO.Card_BE c)
		{
			// Deck_type strings are matched exactly and case-sensitively. For example, "dragon"
			// becomes 3, while "Dragon" or any unknown type leaves col at 0.
			int col = 0;
			int rarity = 0;
			if (c.Deck_type.CompareTo("warrior") == 0)
			{
				col = 1;
			}
			else if (c.Deck_type.CompareTo("barbarian") == 0)
			{
				col = 5;
			}
			else if (c.Deck_type.CompareTo("dragon") == 0)
			{
				col = 3;
			}
			else if (c.Deck_type.CompareTo("knight") == 0)
			{
				col = 6;
			}
			else if (c.Deck_type.CompareTo("sorcerer") == 0)
			{
				col = 2;
			}
			else if (c.Deck_type.CompareTo("soldier") == 0)
			{
				col = 4;
			}

			// An unmatched rarity string leaves rarity at 0.
			if (c.Rarity.CompareTo("Common") == 0)
			{
				rarity = 1;
			}
			else if (c.Rarity.CompareTo("Uncommon") == 0)
			{
				rarity = 2;
			}
			else if (c.Rarity.CompareTo("Rare") == 0)
			{
				rarity = 3;
			}

			// Timestamps are set to the conversion time rather than copied. Max_unblocks from the
			// source is not carried over.
			Card_BE obj = new Card_BE {
				id = c.Id,
				name = c.Name,
				description = c.Description,
				attack_points = c.Attack_points,
				defense_points = c.Defense_points,
				id_ability = c.Id_ability,
				collection = col,
				rarity = rarity,
				created = DateTime.Now,
				modified = DateTime.Now,
				deleted = 0
			};


			return obj;
		}



	}
}
