/*
 * Converts an assignment-per-profile record into the DRAVIVIA shape from two sources, the older
 * ZALDARO record and a server JSON node, and turns it back into a JSON object for upload. Each
 * incoming conversion either copies the old id or sets it to 0. The JSON paths branch on
 * ProjectValues.UseServer2016: in that mode completed is fixed at 100 and exercise_state is null
 * on input, and both fields are left out on output.
 */
using System;
using SQLite;
using GardaTro;
using ZALDARO;

namespace DRAVIVIA
{
	/// <summary>
	/// Assignment record in the newer schema, built from the older ZALDARO record or from server
	/// JSON, and serialised back to JSON for the server.
	/// </summary>
	public class Assignment_x_profile_BE : ProfileTransactionalBE
	{
		public Assignment_x_profile_BE()
		{
		}

		#region Propiedades

		public int id_assignment { get; set; }

		public int completed { get; set; }

		public string exercise_state {get;set;}

		#endregion

		#region Conversores

		#region Operador de conversión from JSON

		/// <summary>
		/// Completion is not read from the older record: completed is fixed at 100 and
		/// exercise_state is left null.
		/// </summary>
		public static implicit operator Assignment_x_profile_BE(ZALDARO.Assignment_x_profile_BE axpBE23)
		{
			return new Assignment_x_profile_BE {
				id = axpBE23.Id,
				created = axpBE23.Created,
				id_profile = axpBE23.Id_profile,
				id_assignment = axpBE23.Id_assignment,
				completed = 100,
				exercise_state = null
			};
		}

		public static implicit operator Assignment_x_profile_BE(SimpleJSON.JSONNode node)
		{
			if(ProjectValues.UseServer2016)
			{
				return new Assignment_x_profile_BE {
					id = 0,
					created = DateTime.Parse(node["created"]),
					id_profile = node["id_profile"].AsInt,
					id_assignment = node["id_assignment"].AsInt,
					completed = 100,
					exercise_state = null
				};
			}
			else
			{
				// Outside 2016 mode both fields come from the node, and a null-like exercise_state
				// becomes an empty string rather than null; DateTime.Parse throws if created is
				// not parseable text.
				return new Assignment_x_profile_BE {
					id = 0,
					created = DateTime.Parse(node["created"]),
					id_profile = node["id_profile"].AsInt,
					id_assignment = node["id_assignment"].AsInt,
					completed = node["completed"].AsInt,
					exercise_state = node["exercise_state"].IsSomewayNull()? string.Empty : node["exercise_state"].Value
				};
			}
		}

		#endregion

		#region Operador de conversión to JSON

		public static implicit operator JSONObject(Assignment_x_profile_BE obj)
		{
			var jsonAssignment = new JSONObject(JSONObject.Type.OBJECT);
			// Every value is written as a string; completed and exercise_state are sent only
			// outside 2016 mode.
			if(ProjectValues.UseServer2016)
			{
				jsonAssignment.AddField("id_assignment", obj.id_assignment.ToString());
				// In Ixmelio APK mode the profile id is zero-padded to eight digits, for example
				// 42 becomes "00000042".
				if(ProjectValues.IsIxmelioApkMode == true) jsonAssignment.AddField("id_profile", obj.id_profile.ToString("D8"));
				else jsonAssignment.AddField("id_profile", obj.id_profile.ToString());
				jsonAssignment.AddField("created", obj.created.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			else
			{
				jsonAssignment.AddField("id_assignment", obj.id_assignment.ToString());
				if(ProjectValues.IsIxmelioApkMode == true) jsonAssignment.AddField("id_profile", obj.id_profile.ToString("D8"));
				else jsonAssignment.AddField("id_profile", obj.id_profile.ToString());
				jsonAssignment.AddField("created", obj.created.ToString("yyyy-MM-dd HH:mm:ss"));
				jsonAssignment.AddField("completed", obj.completed.ToString());
				// exercise_state goes out as it is, which is null for records built by the ZALDARO
				// operator or by the 2016 JSON path.
				jsonAssignment.AddField("exercise_state", obj.exercise_state);
			}
			return jsonAssignment;
		}

		#endregion

		#endregion
	}
}
