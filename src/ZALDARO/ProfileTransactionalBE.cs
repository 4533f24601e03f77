/*
 * Adds a profile id to TransactionalBE records. Its ToString appends that id to the base text,
 * keeping the trailing ", ".
 */
using SQLite;

namespace ZALDARO
{
	public abstract class ProfileTransactionalBE : TransactionalBE
	{
        public override string ToString()
        {
            return base.ToString() + string.Format("Id_profile={0}, ", Id_profile);
        }


        public int Id_profile { get; set; }

		protected ProfileTransactionalBE ()
		{
		}
	}
}
