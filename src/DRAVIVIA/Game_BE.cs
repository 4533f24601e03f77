/*
 * Holds a name/value game record converted from a ZALDARO.Game_BE.
 */
using SQLite;
using UnityEngine;


namespace DRAVIVIA
{
	public class Game_BE : MasterBE
	{
		public Game_BE ()
		{
		}

		public string name {get; set;}
		public string value {get; set;}

		static public implicit operator Game_BE (ZALDARO.Game_BE g)
        {            
            // The source has no Deleted field, so deleted is set to 0.
            Game_BE obj = new Game_BE {id = g.Id, name = g.Name, value = g.Value, created = g.Created, modified = g.Modified, deleted = 0
            };
            return obj;
        }
	}
}
