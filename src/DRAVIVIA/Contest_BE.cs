/*
 * Holds a contest record and, in Contest_x_profile_BE, one profile's results in that contest; both
 * are built from server JSON. Contest_BE stores its subjects as JSON array text in subject_list,
 * and the SubjectList property converts that text to and from an int array. Contest_x_profile_BE
 * converts the node as a Contest_BE first. It then copies that object's contest fields through its
 * copy constructor and adds the per-profile scores.
 */
using System;
using System.Linq;

using SQLite;
using UnityEngine;
using GardaTro;
using SimpleJSON;


namespace DRAVIVIA
{
	public class Contest_BE : TransactionalBE
	{
		public Contest_BE ()
		{
		}

		/// <summary>
		/// Holds the server's "id". The inherited id is the local auto-increment key.
		/// </summary>
		public int id_contest { get; set; }
		public string name { get; set; }
		public DateTime start_date { get; set; }
		public DateTime end_date { get; set; }
		public int is_public { get; set; }
		public int inscriptions { get; set; }
		/// <summary>
		/// Stored as JSON array text, for example "[3,5]", and read and written through
		/// SubjectList.
		/// </summary>
		public string subject_list { get; set; }
		public int status { get; set; }

	    [Ignore]
        public int[] SubjectList
	    {
            get
            {
                // "[3,5]" yields {3, 5}. Null, empty, unparsable or non-array text logs an error
                // and yields an empty array.
                if (subject_list != null && subject_list != string.Empty)
                {
                    JSONNode jN = JSON.Parse(subject_list);
                    if (!jN.IsSomewayNull())
                    {
                        if (jN.IsArray)
                        {
                            return jN.ToList().ConvertAll(x => x.AsInt).ToArray();
                        }
                    }
                }

                Debug.LogError("Contest_BE.subject_list is in an invalid format.");
                return new int[0];
            }
            set
            {
                // Rebuilds the array text from scratch, so {3, 5} becomes the JSON for [3,5].
                // value must not be null, because its Length is read.
                JSONObject jObj = new JSONObject(JSONObject.Type.ARRAY);

                for (int i = 0; i < value.Length; i++)
                {
                    jObj.Add(value[i]);
                }

                subject_list = jObj.ToString();
            }
	    }

	    [Ignore]
        public string ContestType
        {
            get
            {
                 // Any value other than 1 is shown as "Privado".
                 return is_public == 1 ? "Público" : "Privado";
            }
        }

	    [Ignore]
        public EnumContestStatus ContestStatus
        {
	        get
	        {
                // A plain cast, so an integer with no matching enum member passes through
                // unchanged.
                return (EnumContestStatus)status;
	        }
	        set
	        {
	            status = (int)value;
	        }
        }

		public static implicit operator Contest_BE(JSONNode jN)
		{
		    // A missing, empty or null "finished" gives DateTime.MinValue. "started" must parse,
		    // or DateTime.Parse throws.
		    var retorn = new Contest_BE
		    {
                id_contest = jN["id"].AsInt,
		        name = jN["name"].Value,
                is_public = jN["is_public"].AsInt,
                start_date = DateTime.Parse(jN["started"].Value),
                end_date = jN["finished"] == null || jN["finished"] == string.Empty || jN["finished"].IsNull ? DateTime.MinValue : DateTime.Parse(jN["finished"].Value),
                status = jN["status"].AsInt,
                inscriptions = jN["inscriptions_count"].AsInt
		    };

            {
                // When "subject_list" is absent or not an array, subject_list stays null and the
                // SubjectList getter later logs an error.
                var sl = jN["subject_list"];
                if (sl != null && sl != string.Empty && !sl.IsNull && sl.IsArray)
                {
                    retorn.SubjectList = sl.ToList().ConvertAll(x => x.AsInt).ToArray();
                }
            }
            
		    return retorn;
		}
	}


    public class Contest_x_profile_BE : Contest_BE
    {
        public Contest_x_profile_BE ()
		{
		}

        /// <summary>
        /// Copies only the contest fields. The inherited id and created are left at their defaults.
        /// </summary>
        public Contest_x_profile_BE(Contest_BE contest)
        {
            id_contest = contest.id_contest;
            name = contest.name;
            start_date = contest.start_date;
            end_date = contest.end_date;
            is_public = contest.is_public;
            inscriptions = contest.inscriptions;
            subject_list = contest.subject_list;
            status = contest.status;
        }

        public int id_profile { get; set; }
        public int ranking { get; set; }
        public float score { get; set; }

        public int correct_assignments { get; set; }
        public int correct_exercises { get; set; }

        /// <summary>
        /// The JSON conversion defaults this to 1 when the key is missing.
        /// </summary>
        public int last_enemy_defeated { get; set; }

        /// <summary>
        /// Neither of these is stored or set by the JSON conversion.
        /// </summary>
        [Ignore]
        public int Profile_AccumulatedMagicPoints { get; set; }
        [Ignore]
        public int Last_collection_unlocked { get; set; }
        
		public static implicit operator Contest_x_profile_BE(JSONNode jN)
		{
		    // Reuses the Contest_BE conversion on the same node, so both conversions read the
		    // contest fields the same way. id_profile is not read from the node.
		    var contest = (Contest_BE)jN;

            var retorn = new Contest_x_profile_BE (contest)
            {
                ranking = jN["ranking"].AsInt,
                score = jN["score"].AsFloat,
                last_enemy_defeated = jN["last_enemy_defeated"] == null || jN["last_enemy_defeated"] == string.Empty || jN["last_enemy_defeated"].IsNull ? 1 : jN["last_enemy_defeated"].AsInt,
                correct_exercises = jN["correct_exercises"] == null || jN["correct_exercises"] == string.Empty || jN["correct_exercises"].IsNull ? 0 : jN["correct_exercises"].AsInt,
                correct_assignments = jN["correct_assignments"] == null || jN["correct_assignments"] == string.Empty || jN["correct_assignments"].IsNull ? 0 : jN["correct_assignments"].AsInt,
            };

            return retorn;
		}
    }
}
