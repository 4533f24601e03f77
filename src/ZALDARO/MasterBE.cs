/*
 * Base for records with a primary key, a deleted flag and created/modified times.
 */
using System;
using SQLite;

namespace ZALDARO
{
	public abstract class MasterBE
	{
		public override string ToString ()
		{
			// The output ends with ", " so that subclass ToString methods can append their own
			// fields after it.
			return string.Format ("Id={0}, Deleted={1}, Created={2}, Modified={3}, ", Id, Deleted, Created, Modified);
		}
		
		[PrimaryKey]
		public int Id {get; set;}
		public int Deleted {get; set;}
		public DateTime Created {get; set;}
		public DateTime Modified {get; set;}

		/// <summary>Values of the Deleted flag.</summary>
		public static class DeletedAuxEnum_State
		{
			public const int TRUE = 1;
		}

		protected MasterBE ()
		{
		}
	}
}
