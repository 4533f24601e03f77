/*
 * Holds the columns of an old-schema alternative row. Converting it to DRAVIVIA.Alternative_BE
 * copies Desc, Graphic_alternative, Id_exercise, Is_correct and the base fields, while
 * enunciate_type is set to 0 and Correct_value is not carried over.
 */
using System;

namespace ZALDARO
{
    /// <summary>
    /// Player-era entity for answer alternatives; it converts through the implicit operator on
    /// DRAVIVIA.Alternative_BE.
    /// </summary>
    public class Alternative_BE: MasterBE, IConvertible<DRAVIVIA.Alternative_BE>
    {
        public Alternative_BE()
        {
        }

        public string Desc 
        { 
            get;
            set;
        }

        public string Graphic_alternative 
        { 
            get;
            set;
        }

        public int Id_exercise 
        { 
            get;
            set;
        }

        public string Correct_value 
        { 
            get;
            set;
        }

        public int Is_correct 
        { 
            get;
            set;
        }

        public override string ToString ()
        {
            return string.Format ("[Alternative_BE: Id={0}, Desc={1}, Graphic_alternative={2}, Id_exercise={3}, Correct_value={4}, Is_correct={5}, Created={6}, Modified={7}, Deleted={8}]", Id, Desc, Graphic_alternative, Id_exercise, Correct_value, Is_correct, Created, Modified, Deleted);
        }

        /// <summary>
        /// As an explicit interface member, Convert is reachable only through IConvertible, which
        /// is how Migration.MigrateTable calls it.
        /// </summary>
        DRAVIVIA.Alternative_BE IConvertible<DRAVIVIA.Alternative_BE>.Convert<K>()
        {
            return (DRAVIVIA.Alternative_BE)this;
        }
    }
}
