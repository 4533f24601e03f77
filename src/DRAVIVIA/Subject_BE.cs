/*
 * Holds the subject, topic and assignment-to-classroom records. Subject_BE is converted from a
 * ZALDARO.Subject_BE, and Topic_BE is built from server JSON. Assignment_x_classroom_BE is a
 * TransactionalBE link row that declares its own deleted and modified columns, because that base
 * has neither.
 */
using System;

using SQLite;
using UnityEngine;

using GardaTro;
using SimpleJSON;

namespace DRAVIVIA
{
    public class Subject_BE : MasterBE
    {
        public Subject_BE() { }

        public string name { get; set; }
        public string description { get; set; }

        static public implicit operator Subject_BE(ZALDARO.Subject_BE s)
        {
            // The source field Desc becomes description, and deleted is set to 0.
            Subject_BE obj = new Subject_BE {id = s.Id, name = s.Name, description = s.Desc, created = s.Created, modified = s.Modified, deleted = 0
            };
            return obj;
        }

        [Ignore]
        public AppConstants.EnumSubjects2017 Subject2017
        {
            get
            {
                // Casts the id directly, so a subject's id must equal the value of its matching
                // enum member.
                return (AppConstants.EnumSubjects2017) this.id;
            }
        }
    }

    public class Topic_BE : MasterBE
    {
        public Topic_BE() { }

        public string name { get; set; }
        public int id_subject { get; set; }

        /// <summary>
        /// DateTime.Parse throws if created or modified is missing. A missing name becomes
        /// string.Empty.
        /// </summary>
        public static implicit operator Topic_BE(JSONNode jN)
        {
            Topic_BE arg = new Topic_BE
            {
                id = jN["id"].AsInt,
                created = DateTime.Parse((string) jN["created"]),
                modified = DateTime.Parse((string) jN["modified"]),
                deleted = jN["deleted"].AsInt,
                name = jN["name"].IsSomewayNull() ? string.Empty : jN["name"].Value,
                id_subject = jN["id_subject"].AsInt
            };

            return arg;
        }
    }
    
    public sealed class Assignment_x_classroom_BE : TransactionalBE
    {
        public Assignment_x_classroom_BE() : base () {}

        /// <summary>
        /// Links one assignment to one classroom. The inherited id is an auto-increment local key.
        /// </summary>
        public int id_assignment { get; set; }
        public int id_classroom { get; set; }
        public int deleted { get; set; }
        public DateTime modified { get; set; }
    }
}
