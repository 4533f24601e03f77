/*
 * Holds a profile, including document number, school and device, and converts to
 * DRAVIVIA.Profile_BE through IConvertible.
 */
using System;

using SQLite;
using UnityEngine;


namespace ZALDARO
{
	public class Profile_BE : MasterBE, IConvertible<DRAVIVIA.Profile_BE>
	{
		public Profile_BE () : base()
		{
		}

		public string Nickname {get; set;}
		public string Password {get; set;}
		public string Name {get; set;}
		public string Last_name {get; set;}
		public string Gender {get; set;}
		/// <summary>
		/// In Ixmelio mode the conversion parses a non-empty value as the global id, so it must
		/// then be numeric.
		/// </summary>
		public string Num_Doc {get; set;}
		public string Grade {get; set;}
		public int Id_school {get; set;}
		public int Gold {get; set;}
		public string Associated_device{get; set;}
		public int Is_local{get; set;}
		public int Total_time {get; set;}
		public int Cont_sessions {get; set;}


		public override string ToString ()
		{
			// Lists the password in plain text. Total_time and Cont_sessions are not listed.
			string toString = String.Format ("[Profile: Id={0}, Nickname={1}, Password={2}, Name={3}, Last_name={4}, Gender={5}, Num_Doc{6}, Grade={7}, Id_school={8}, Gold={9}, Associated_device={10}, Created={11}, Modified={12}, Deleted={13}, is_local={14}]", 
			                             Id, Nickname, Password, Name, Last_name, Gender, Num_Doc, Grade, Id_school, Gold, Associated_device, Created, Modified, Deleted, Is_local);
			return toString;
		}

		/// <summary>
		/// Reachable only through an IConvertible&lt;DRAVIVIA.Profile_BE&gt; reference. The cast
		/// also applies the Ixmelio global-id rule.
		/// </summary>
		DRAVIVIA.Profile_BE IConvertible<DRAVIVIA.Profile_BE>.Convert<K>()
        {
            return (DRAVIVIA.Profile_BE)this;
        }
	}
}
