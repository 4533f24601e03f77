/*
 * Holds an assignment record for the SQLite store and builds it through two implicit conversions,
 * one from a ZALDARO.Assignment_BE and one from a SimpleJSON node. Both conversions fill the
 * shared MasterBE fields (id, created, modified, deleted) along with the assignment fields. Only
 * the JSON conversion maps a numeric grade id to a grade range key and takes difficulty from the
 * node. IsFromMarket is computed from allowed_for_all and is not stored.
 */
using System;
using SQLite;
using GardaTro;
using ZALDARO;


namespace DRAVIVIA
{
	public sealed class Assignment_BE : MasterBE
	{
		public int id_subject { get; set; }
		public int id_advice {get;set;}
		public string grade {get; set;}
		public int id_gui {get;set;}
		public string name {get;set;}		
		public int id_topic {get;set;}
		public string description {get;set;}
		public int allowed_for_all { get; set; }
		public int difficulty { get; set; }

		public Assignment_BE ()
		{
		}
			
		public override string ToString ()
		{
			return "[Assignment_BE:" + base.ToString() + string.Format ("id_subject={0}, id_advice={1}, grade={2}, id_gui={3}, name={4}]", id_subject, id_advice, grade, id_gui, name);
		}

		[Ignore]
		public bool IsFromMarket
		{
			get
			{
				// Only an exact 0 counts. Both conversions leave allowed_for_all at 0, so every
				// converted assignment reports true.
				return allowed_for_all == 0;
			}
		}

		// IMPLICIT CASTING
		static public implicit operator Assignment_BE (ZALDARO.Assignment_BE a)
		{	
			// Sub_id becomes id_topic. allowed_for_all and difficulty are not set, so they stay 0.
			Assignment_BE obj = new Assignment_BE {id = a.Id, id_subject = a.Id_subject, id_advice = a.Id_advice, grade = a.Grade, id_gui = a.Id_gui, name = a.Name, id_topic = a.Sub_id, description = a.Description, created = a.Created, modified = a.Modified, deleted = a.Deleted, 
			};
			return obj;
		}

        static public implicit operator Assignment_BE(SimpleJSON.JSONNode jN)
        {            
		    int id_grade = jN["id_grade"].AsInt;
		    // The first range whose GradeIds contains id_grade wins. For example, if one range
		    // lists {1, 2} and id_grade is 2, that range's Key is stored. A missing id_grade reads
		    // as 0 and falls to DEFAULT_GRADE_RANGE unless some range lists 0.
		    AppConstants.Profile.GradeRange grade = Array.Find(AppConstants.Profile.GRADES_RANGES, x => Array.Exists(x.GradeIds, y => y == id_grade)) ?? AppConstants.Profile.DEFAULT_GRADE_RANGE; 
            // DateTime.Parse throws if created or modified is missing or unparsable. difficulty is
            // read from "sub_id", not from a "difficulty" key.
            Assignment_BE obj = new Assignment_BE
                {
                id = jN["id"].AsInt,
                grade =  grade.Key,
				id_topic = jN["id_topic"].AsInt,
                name = jN["name"].IsSomewayNull() ? string.Empty : jN["name"].Value,
                description = jN["description"].IsSomewayNull() ? string.Empty : jN["description"].Value,
                id_subject = jN["id_subject"].AsInt,
                id_advice = jN["id_advice"].IsSomewayNull() ? 0 : jN["id_advice"].AsInt,
                id_gui = jN["id_gui"].AsInt,
                allowed_for_all = 0,
                created = DateTime.Parse(jN["created"].Value),
                modified = DateTime.Parse(jN["modified"].Value),
                deleted = jN["deleted"].AsInt,
				difficulty = jN["sub_id"].AsInt,
				
            };
            return obj;
        }
	}

}
