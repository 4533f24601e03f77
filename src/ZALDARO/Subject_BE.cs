/*
 * Holds a subject's name and description and converts to DRAVIVIA.Subject_BE through IConvertible.
 */
using System;

using SQLite;
using UnityEngine;


namespace ZALDARO
{
	public class Subject_BE : IConvertible<DRAVIVIA.Subject_BE>
	{
		public Subject_BE ()
		{
		}

		[PrimaryKey]
		public int Id {get; set;}
		public string Name {get; set;}
		public string Desc {get; set;}
		public DateTime Created {get; set;}
		public DateTime Modified {get; set;}

		public override string ToString ()
		{
			string toString = string.Format ("[Subject: Id={0}, Name={1}, Desc={2}, Created={3}, Modified={4}]", 
			                                 Id, Name, Desc, Created, Modified);
			return toString;
		}
		/// <summary>
		/// The cast maps Desc to description and sets deleted to 0, since this type has no Deleted
		/// field.
		/// </summary>
		DRAVIVIA.Subject_BE IConvertible<DRAVIVIA.Subject_BE>.Convert<K>()
        {
            return (DRAVIVIA.Subject_BE)this;
        }
	}
}
