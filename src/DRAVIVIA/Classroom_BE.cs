/*
 * Holds a classroom record and builds it from a server JSON node through an implicit conversion.
 * The IsBlocked, IsDeleted and IsClosed flags each test their stored integer for exactly 1 and are
 * not stored as columns.
 */
using System;

using SQLite;
using GardaTro;
using SimpleJSON;



namespace DRAVIVIA
{
	public class Classroom_BE : MasterBE
	{

		public Classroom_BE ()
		{
		}
		
		public int grade { get; set; }
		public string section { get; set; }
		public DateTime finalization { get; set; }
		public int closed { get; set; }
		public string unique_code { get; set; }
		public int blocked { get; set; }

		public string classroom_name { get; set; }
		public int id_school { get; set; }
		public string school_name { get; set; }

		public static implicit operator Classroom_BE( JSONNode jN)
		{
			// The id comes from "id_classroom", blocked comes from "block", and school_name comes
			// from the nested "school" object. DateTime.Parse throws if created, modified or
			// finalization is missing.
			Classroom_BE classroom = new Classroom_BE
			{
				id = jN["id_classroom"].AsInt,
				created = DateTime.Parse((string) jN["created"]),
				modified = DateTime.Parse((string) jN["modified"]),
				deleted = jN["deleted"].AsInt,
				grade = jN["id_grade"].AsInt,
				section = jN["section"].IsSomewayNull() ? string.Empty : jN["section"].Value,
				finalization = DateTime.Parse((string) jN["finalization"]),
				closed = jN["closed"].AsInt,
				unique_code = jN["unique_code"].IsSomewayNull() ? string.Empty : jN["unique_code"].Value,
				blocked = jN["block"].AsInt,
				classroom_name = (string) jN["classroom_name"],
				id_school = jN["id_school"].AsInt,
				school_name = jN["school"]["name"].IsSomewayNull() ? string.Empty : jN["school"]["name"].Value
			};

			return classroom;
		}



		/// <summary>
		/// Any value other than 1, such as 2, counts as not blocked. The same rule holds for
		/// IsDeleted and IsClosed.
		/// </summary>
		[Ignore]
		public bool IsBlocked
		{
			get
			{
				return blocked == 1;
			}
		}

		[Ignore]
		public bool IsDeleted
		{
			get
			{
				return deleted == 1;
			}
		}

		[Ignore]
		public bool IsClosed
		{
			get
			{
				return closed == 1;
			}
		}
	}
}
