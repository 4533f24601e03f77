/*
 * Base for locally created records, with an auto-increment id and created/modified times.
 */
using System;
using SQLite;

namespace ZALDARO
{
	public abstract class TransactionalBE
	{

        public override string ToString()
        {
            // The trailing ", " lets ProfileTransactionalBE append Id_profile after it.
            return string.Format("Id={0}, Created={1}, Modified={2}, ", Id, Created, Modified); 
        }

        [PrimaryKey, AutoIncrement]
		public int Id{get; set;}
		public DateTime Created {get; set;}
		public DateTime Modified {get; set;}

		protected TransactionalBE ()
		{}
	}
}
