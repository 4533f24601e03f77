/*
 * Base for locally generated records, with an auto-increment primary key and a creation time but
 * no deleted or modified columns. Its reflective ToString works the same way as the one in
 * MasterBE.
 */
using System;
using System.Reflection;
using SQLite;

namespace DRAVIVIA
{
    public abstract class TransactionalBE
    {

        /// <summary>
        /// AutoIncrement lets SQLite assign the id on insert, unlike MasterBE, where the id comes
        /// from the source data.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public DateTime created { get; set; }

        public override string ToString()
        {
            string toReturn = "[" + GetType().Name + ": ";

            PropertyInfo[] infos = GetType().GetProperties();
            Array.Sort(infos, (a, b) => { return a.Name == "id" ? -1 : 0; });

            for (int i = 0; i < infos.Length; i++)
                toReturn += infos[i].Name + "=" + infos[i].GetValue(this, null) + ", ";

            return (infos.Length > 0 ? toReturn.Substring(0, toReturn.Length - 2) : toReturn) + "]";
        }
    }
}
