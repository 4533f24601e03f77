/*
 * Holds an exercise record and builds it either from a ZALDARO.Exercise_BE or from server JSON
 * through implicit conversions. Only the JSON conversion fills enunciate_type and
 * correct_alternative. It also trims graphic down to a bare file name.
 */
using System;
using System.IO;

using SQLite;
using GardaTro;
using SimpleJSON;

namespace DRAVIVIA
{
    public class Exercise_BE : MasterBE
    {
        public Exercise_BE() { }

        public string enunciate { get; set; }
        public string graphic { get; set; }
        public int id_assignment { get; set; }
        public int enunciate_type { get; set; }
        public int correct_alternative { get; set; }
        
        /// <summary>
        /// Source exercises carry no type or answer, so both are set to 0.
        /// </summary>
        static public implicit operator Exercise_BE (ZALDARO.Exercise_BE e)
        {
            Exercise_BE obj = new Exercise_BE
            {
                id = e.Id,
                deleted = e.Deleted,
                created = e.Created,
                modified = e.Modified,
                enunciate = e.Enunciate,
                graphic = e.Graphic_enunciate,
                id_assignment = e.Id_assignment,
                enunciate_type = 0,
                correct_alternative = 0
            };
            
            return obj;
        }

        /// <summary>
        /// graphic keeps only the file name, so "img/ex/12.png" becomes "12.png". A missing graphic
        /// gives null, while a missing enunciate gives string.Empty. DateTime.Parse throws if
        /// created or modified is missing.
        /// </summary>
        public static implicit operator Exercise_BE(JSONNode jN)
        {
            var obj = new Exercise_BE
            {
                id = jN["id"].AsInt,
                deleted = jN["deleted"].AsInt,
                created = DateTime.Parse((string) jN["created"]),
                modified = DateTime.Parse((string) jN["modified"]),
                enunciate = jN["enunciate"].IsSomewayNull() ? string.Empty : jN["enunciate"].Value,
                graphic = jN["graphic_enunciate"].IsSomewayNull() ? null : Path.GetFileName ((string) jN["graphic_enunciate"]),
                id_assignment = jN["id_assignment"].AsInt,
                enunciate_type = jN["enunciate_type"].AsInt,
                correct_alternative = jN["correct_alternative"].AsInt
            };

            return obj;
        }
    }
}
