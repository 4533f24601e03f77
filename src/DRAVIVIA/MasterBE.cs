/*
 * Base for synced records that carry a primary key, a deleted flag and created/modified times.
 * ToString lists every public property, including subclass ones, by reflection.
 */
using System;
using System.Reflection;
using SQLite;
using UnityEngine;

namespace DRAVIVIA
{
    public abstract class MasterBE
    {
        [PrimaryKey]
        public int id { get; set; }
        public int deleted { get; set; }
        public DateTime created { get; set; }
        public DateTime modified { get; set; }

        public override string ToString()
        {
            string toReturn = "[" + GetType().Name + ": ";

            PropertyInfo[] infos = GetType().GetProperties();
            // The comparison ranks a property named "id" before whatever it is compared with and
            // treats every other pair as equal.
            Array.Sort(infos, (a, b) => { return a.Name == "id" ? -1 : 0; });

            for (int i = 0; i < infos.Length; i++)
                toReturn += infos[i].Name + "=" + infos[i].GetValue(this, null) + ", ";

            // Drops the final ", ". With no properties, the result is just the type prefix
            // followed by "]".
            return (infos.Length > 0 ? toReturn.Substring(0, toReturn.Length - 2) : toReturn) + "]";
        }
    }
}
