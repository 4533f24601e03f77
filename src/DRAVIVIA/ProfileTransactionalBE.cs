/*
 * Adds a profile id column to TransactionalBE records.
 */
using SQLite;

namespace DRAVIVIA
{
    public abstract class ProfileTransactionalBE : TransactionalBE
    {
        public int id_profile { get; set; }
    }
}
