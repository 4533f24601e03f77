using UnityEngine;
using SQLite;


namespace ZALDARO
{
	/// <summary>
	/// Ability lookup row; Id is a plain primary key, not auto-incremented, so callers supply it.
	/// </summary>
	public class Ability_BE
	{
		public Ability_BE()
		{
		}
		
		//// the PrimaryKey attribute is used to determine which field in the table is the main key to uniquely identify each 
		//// entry.
		[PrimaryKey]
		public int Id { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Enemy lookup row; Level is kept as a string, not a number.
	/// </summary>
	public class Enemy_BE
	{
		public Enemy_BE()
		{
		}
		
		//// the PrimaryKey attribute is used to determine which field in the table is the main key to uniquely identify each 
		//// entry.
		[PrimaryKey]
		public int Id { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string Level { get; set; }
	}
}
