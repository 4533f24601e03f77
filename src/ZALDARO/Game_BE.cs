/*
 * Holds a named game value with timestamps and converts to DRAVIVIA.Game_BE through IConvertible.
 */
using System;

using SQLite;
using UnityEngine;


namespace ZALDARO
{
	public class Game_BE : IConvertible<DRAVIVIA.Game_BE>
	{
		public Game_BE ()
		{
		}

		[PrimaryKey]
		public int Id {get; set;}
		public string Name {get; set;}
		public string Value {get; set;}
		public DateTime Created {get; set;}
		public DateTime Modified {get; set;}


		public override string ToString ()
		{
			return string.Format ("[Game_BE: Id={0}, Name={1}, Value={2}, Created={3}, Modified={4}]", Id, Name, Value, Created, Modified);
		}

		/// <summary>
		/// This type has no Deleted field, so the cast sets deleted to 0 on the result.
		/// </summary>
		public DRAVIVIA.Game_BE Convert<K>() where K : DRAVIVIA.Game_BE
        {
            return (DRAVIVIA.Game_BE)this;
        }
	}
}
