/*
 * Holds a player profile and converts it from a ZALDARO.Profile_BE, from server JSON, and back to
 * a JSONObject for upload. ProjectValues settings choose which JSON layout is read and written.
 * With UseServer2016 set, the SERVER_LOGIN mode packs gold, total time and session count into one
 * "gold" string. Ixmelio mode changes how ids are derived and formatted. Every conversion resets
 * last_sync_date to DateTime.MinValue.
 */
using System;

using SQLite;
using UnityEngine;
using GardaTro;
using	SimpleJSON;


namespace DRAVIVIA
{
	public class Profile_BE : MasterBE
	{
		public Profile_BE ()
		{
		}
		
		/// <summary>
		/// In Ixmelio mode with a document number present, this is that number. Otherwise it is the
		/// local Id.
		/// </summary>
		public int global_id { get; set; }
        public string name { get; set; }
        public string last_name { get; set; }
        public string nickname { get; set; }
        public string password { get; set; }
        public string gender { get; set; }
        public string grade { get; set; }
        public int gold { get; set; }
        /// <summary>
        /// 0 marks a profile that came from the server, which IsOnline reports as true. Both JSON
        /// conversions set 0.
        /// </summary>
        public int is_local { get; set; }
        public int total_time { get; set; }
        public int cont_sessions { get; set; }

        public int id_classroom { get; set; }
        /// <summary>
        /// Free text taken from and sent back to the server only in the non-2016 JSON layout. The
        /// conversion from ZALDARO.Profile_BE sets it to string.Empty.
        /// </summary>
        public string cards_unblocked { get; set; }
		public int deck_unblocked { get; set; }

		public DateTime last_sync_date { get; set; }

		static public implicit operator Profile_BE (ZALDARO.Profile_BE p)
		{
			// In Ixmelio mode a non-empty Num_Doc becomes global_id, so it must be numeric or
			// int.Parse throws. Otherwise the local Id is used.
			int global_id = (!string.IsNullOrEmpty(p.Num_Doc) && ProjectValues.IsIxmelioApkMode) ? int.Parse(p.Num_Doc) : p.Id;
            // A null password becomes string.Empty. The classroom, unlocked cards/deck and sync
            // date are reset to defaults, since the source does not carry them.
            Profile_BE newProfile = new Profile_BE
            {
                id = p.Id,
                deleted = p.Deleted,
                created = p.Created,
                modified = p.Modified,
                global_id = global_id,
                name = p.Name,
                last_name = p.Last_name,
                nickname = p.Nickname,
                password = !string.IsNullOrEmpty (p.Password) ? p.Password : string.Empty,
                gender = p.Gender,
                grade = p.Grade,
                gold = p.Gold,
                is_local = p.Is_local,
                total_time = p.Total_time,
                cont_sessions = p.Cont_sessions,
                id_classroom = 0,
                cards_unblocked = string.Empty,
				deck_unblocked = 0,
				last_sync_date = DateTime.MinValue
            };

            return newProfile;
        }


		/// <summary>
		/// Returns null for a null or empty node, so callers must check the result. UseServer2016
		/// selects between two key layouts.
		/// </summary>
		public static implicit operator Profile_BE( JSONNode jN)
		{
		    if (jN == null || jN.Count == 0)
		        return null;

		    if (ProjectValues.UseServer2016)
		    {
		        // In SERVER_LOGIN mode, "150_3600_12" gives gold 150, total_time 3600 and
		        // cont_sessions 12. A bare "150" gives gold 150 and zeros. Any split with more
		        // than one part must have at least three.
		        string[] gold = jN["gold"].Value.Split('_');

                // A scratch holder for the three numbers, which are copied into the profile built
                // below.
                Profile_BE p = new Profile_BE();

                if (ProjectValues.ApkMode == EnumAPKMode.SERVER_LOGIN)
                {
                    p.gold = int.Parse(gold[0]);
                    if (gold.Length > 1)
                    {
                        p.total_time = int.Parse(gold[1]);
                        p.cont_sessions = int.Parse(gold[2]);
                    }
                    else
                    {
                        p.total_time = 0;
                        p.cont_sessions = 0;
                    }
                }
                else
                {
                    // Outside SERVER_LOGIN, each value has its own key. int.Parse throws if a key
                    // is missing or not numeric.
                    p.gold = int.Parse(jN["gold"].Value);
                    p.total_time = int.Parse(jN["total_time"].Value);
                    p.cont_sessions = int.Parse(jN["cont_sessions"].Value);
                }

                // This layout parses id and deleted with int.Parse and keeps the server's
                // password. Classroom and card fields get defaults.
                Profile_BE profile = new Profile_BE
		        {
		            id = int.Parse(jN["id"].Value),
		            deleted = int.Parse(jN["deleted"].Value), 
		            created = DateTime.Parse(jN["created"].Value), 
		            modified = DateTime.Parse(jN["modified"].Value),
		            name = jN["name"].IsSomewayNull() ? string.Empty : jN["name"].Value,
		            last_name = jN["last_name"].IsSomewayNull() ? string.Empty : jN["last_name"].Value,
		            nickname = jN["nickname"].IsSomewayNull() ? string.Empty : jN["nickname"].Value,
		            password = jN["password"].IsSomewayNull() ? string.Empty : jN["password"].Value,
		            gender = jN["gender"].IsSomewayNull() ? string.Empty : jN["gender"].Value,
		            grade = jN["grade"].IsSomewayNull() ? string.Empty : jN["grade"].Value,
                    gold = p.gold,
                    is_local = 0,
                    total_time = p.total_time,
                    cont_sessions = p.cont_sessions,
		            id_classroom = 0,
		            cards_unblocked = string.Empty,
		            deck_unblocked = 0,
		            last_sync_date = DateTime.MinValue
		        };
                return profile;
            }
            else
            {
                // The older layout reads nickname from "code" and always blanks the password.
                // Missing numeric keys read as 0 through AsInt. id_classroom is parsed as text
                // when the key is present.
                Profile_BE profile = new Profile_BE
                {
		            id = jN["id"].AsInt,
		            deleted = jN["deleted"].AsInt,
		            created = DateTime.Parse ((string) jN["created"]),
		            modified = DateTime.Parse ((string) jN["modified"]),
		            name = jN["name"].IsSomewayNull() ? string.Empty : jN["name"].Value,
		            last_name = jN["last_name"].IsSomewayNull() ? string.Empty : jN["last_name"].Value,
		            nickname = jN["code"].IsSomewayNull() ? string.Empty : jN["code"].Value,
		            password = string.Empty,
		            gender = jN["gender"].IsSomewayNull() ? string.Empty : jN["gender"].Value,
		            grade = jN["grade"].IsSomewayNull() ? string.Empty : jN["grade"].Value,
		            gold = jN["gold"].AsInt,
		            is_local = 0,
		            total_time = jN["total_time"].AsInt,
		            cont_sessions = jN["cont_sessions"].AsInt,
		            id_classroom = jN["id_classroom"] != null ? int.Parse((string) jN["id_classroom"]) : 0,
		            cards_unblocked = jN["cards_unblocked"].IsSomewayNull() ? string.Empty : jN["cards_unblocked"].Value,
		            deck_unblocked = jN["deck_unblocked"].AsInt,
		            last_sync_date = DateTime.MinValue
		        };
                return profile;
            }
		}

		/// <summary>
		/// Writes only the fields the server updates. The non-2016 layout adds cards_unblocked and
		/// deck_unblocked. gold is written as a plain number in both layouts, never in the
		/// underscore-packed form.
		/// </summary>
		public static implicit operator JSONObject(Profile_BE obj)
		{
			JSONObject jObj = new JSONObject(JSONObject.Type.OBJECT);

		    if (ProjectValues.UseServer2016)
		    {
                // Ixmelio ids are zero-padded to eight digits, so 42 becomes "00000042".
                if (ProjectValues.IsIxmelioApkMode)
                    jObj.AddField("id", obj.id.ToString("D8"));
                else
                    jObj.AddField("id", obj.id.ToString());
                
                jObj.AddField("gold", obj.gold.ToString());
                // Uses a fixed 24-hour format so the text does not depend on the device culture.
                jObj.AddField("modified", obj.modified.ToString("yyyy-MM-dd HH:mm:ss"));
				jObj.AddField("total_time", obj.total_time.ToString());
				jObj.AddField("cont_sessions", obj.cont_sessions.ToString());
            }
            else
            {
                if (ProjectValues.IsIxmelioApkMode)
                    jObj.AddField("id", obj.id.ToString("D8"));
                else
                    jObj.AddField("id", obj.id.ToString());

				jObj.AddField("gold", obj.gold.ToString());
				jObj.AddField("modified", obj.modified.ToString ("yyyy-MM-dd HH:mm:ss"));
				jObj.AddField("total_time", obj.total_time.ToString());
				jObj.AddField("cont_sessions", obj.cont_sessions.ToString());
				jObj.AddField("cards_unblocked", obj.cards_unblocked);
				jObj.AddField("deck_unblocked", obj.deck_unblocked);
            }
			
			return jObj;
		}

		[Ignore]
		public bool IsOnline
		{
			get
			{
				// True only for an exact 0.
				return is_local == 0;
			}
		}


        [Ignore]
        public EnumProfileGender Gender
        {
            get
            {
                // Matching is exact and case-sensitive, so "f" or an empty string gives
                // EnumProfileGender.Null.
                return gender == "F" ? EnumProfileGender.Female :
                    gender == "M" ? EnumProfileGender.Male : EnumProfileGender.Null;
            }
        }

	}
}
