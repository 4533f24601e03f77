/*
 * Holds an exercise's statement and graphic and converts to DRAVIVIA.Exercise_BE through
 * IConvertible. The constructor starts with empty strings and today's date.
 */
using System;

using SQLite;
using UnityEngine;



namespace ZALDARO
{	
	public class Exercise_BE : MasterBE, IConvertible<DRAVIVIA.Exercise_BE>
	{
		/// <summary>
		/// DateTime.Today is midnight of the current day, so a new exercise's created and modified
		/// carry no time part.
		/// </summary>
		public Exercise_BE () : base()
		{
			Enunciate = string.Empty;
			Graphic_enunciate = string.Empty;
			Created = DateTime.Today;
			Modified = DateTime.Today;
		}

		public int Id_assignment {get; set;}
		public string Enunciate {get; set;}
		public string Graphic_enunciate {get; set;}

		public override string ToString ()
		{
			return string.Format ("[Exercise_BE: Id={0}, Id_assignment={1}, Enunciate={2}, Graphic_enunciate={3}, Created={4}, Modified={5}, Deleted={6}]", Id, Id_assignment, Enunciate, Graphic_enunciate, Created, Modified, Deleted);
		}

		/// <summary>
		/// The cast copies these fields and sets enunciate_type and correct_alternative to 0.
		/// </summary>
		public DRAVIVIA.Exercise_BE Convert<K>() where K : DRAVIVIA.Exercise_BE
        {
            return (DRAVIVIA.Exercise_BE)this;
        }

	}

}
