/*
 * Holds a card as described by text deck type and rarity, and converts to DRAVIVIA.Card_BE through
 * IConvertible.
 */
using System;

using SQLite;
using UnityEngine;


namespace ZALDARO
{
	public class Card_BE : IConvertible<DRAVIVIA.Card_BE>
	{
		public Card_BE ()
		{
		}

		[PrimaryKey]
		public int Id {get; set;}
		public string Name {get; set;}
		public string Description {get; set;}
		public int Attack_points {get; set;}
		public int Defense_points {get; set;}
		public int Id_ability{get; set;}
		public string Deck_type {get; set;}
		public string Rarity {get; set;}
		public int Max_unblocks {get; set;}


		/// <summary>
		/// An explicit interface implementation, so it is reachable only through an
		/// IConvertible&lt;DRAVIVIA.Card_BE&gt; reference. The cast maps the deck type and rarity
		/// text to numbers.
		/// </summary>
		DRAVIVIA.Card_BE IConvertible<DRAVIVIA.Card_BE>.Convert<K>()
        {
            return (DRAVIVIA.Card_BE)this;
        }
	}
}
