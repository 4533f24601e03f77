/*
 * Links an assignment to a profile. It converts to the DRAVIVIA type of the same name through
 * IConvertible by casting itself.
 */
using System;

using SQLite;
using UnityEngine;


namespace ZALDARO
{
	public class Assignment_x_profile_BE : IConvertible<DRAVIVIA.Assignment_x_profile_BE>
	{
		public Assignment_x_profile_BE ()
		{
		}

		[PrimaryKey,AutoIncrement]
		public int Id {get; set;}
		public int Id_assignment {get; set;}
		public int Id_profile {get; set;}
		public DateTime Created{get; set;}

		public override string ToString ()
		{
			string toString = string.Format ("[Assignment_x_profile_BE: Id={0}, Id_assignment={1}, Id_profile={2}, Created={3}]", Id, Id_assignment, Id_profile, Created);

			return toString;
		}
	
		/// <summary>
		/// K only constrains the call and is not used. The result comes from the cast operator
		/// defined for DRAVIVIA.Assignment_x_profile_BE.
		/// </summary>
		public DRAVIVIA.Assignment_x_profile_BE Convert<K>() where K : DRAVIVIA.Assignment_x_profile_BE
        {
            return (DRAVIVIA.Assignment_x_profile_BE)this;
        }
	}
}
