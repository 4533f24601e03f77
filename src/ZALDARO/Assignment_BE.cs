/*
 * Holds the columns of an old-schema assignment row as settable properties, including
 * Modified_structure and the subject, advice and GUI ids. Through IConvertible it lets
 * Migration.MigrateTable turn each row read from the old file into the current type with a single
 * cast in Convert.
 */
using System;
using ZALDARO;

namespace ZALDARO
{
	/// <summary>
	/// Player-era entity for assignments; it is sealed and converts through the implicit operator
	/// on DRAVIVIA.Assignment_BE.
	/// </summary>
	public sealed class Assignment_BE: MasterBE, IConvertible<DRAVIVIA.Assignment_BE>
    {
		/// <summary>
		/// A public parameterless constructor is required by MigrateTable's new() constraint on
		/// T_orig.
		/// </summary>
		public Assignment_BE()
        {
        }

		public string Grade 
		{ 
			get;
			set;
		}

		public string Assignment_index 
		{ 
			get;
			set;
		}

		public int Id_file 
		{ 
			get;
			set;
		}

		public int Sub_id 
		{ 
			get;
			set;
		}

		public string Name 
		{ 
			get;
			set;
		}

		public string Description {
			get;
			set;
		}

		public string Math_field {
			get;
			set;
		}

		public int Id_subject 
		{ 
			get;
			set;
		}

		public int Id_advice 
		{ 
			get;
			set;
		}

		public int Id_gui 
		{ 
			get;
			set;
		}

		public DateTime Modified_structure 
		{ 
			get;
			set;
		}

		public override string ToString ()
		{
			// The text lists base fields and most columns but leaves out Deleted and
			// Modified_structure.
			string assignment = string.Format ("[Assignment: Id={0}, Grade={1}, Assignment_index={2}, Id_file={3}, Sub_id={4}, Name={5}, Description={6},Math_field={7}, Id_subject={8}, Id_advice={9}, Id_gui={10}, Created={11}, Modified={12}]", Id, Grade, Assignment_index, Id_file, Sub_id, Name, Description, Math_field, Id_subject, Id_advice, Id_gui, Created, Modified);
			return assignment;
		}

		DRAVIVIA.Assignment_BE IConvertible<DRAVIVIA.Assignment_BE>.Convert<K>()
		{
			// The conversion is whatever DRAVIVIA.Assignment_BE's implicit operator does; K is
			// ignored.
			return (DRAVIVIA.Assignment_BE)this;
		}
    }
}
