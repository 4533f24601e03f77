using System;

using SimpleJSON;
using SQLite;
using GardaTro;
using ZALDARO;

namespace ZALDARO
{
	/// <summary>
	/// Older enemy record. Deck_Unlocked is not carried into the DRAVIVIA type; it can only reach the
	/// server through the argument of ToServerJSON.
	/// </summary>
	public class Enemies_defeated_x_profile_BE : ProfileTransactionalBE, IConvertible<DRAVIVIA.Enemies_defeated_BE>
	{
		public Enemies_defeated_x_profile_BE()
		{
		}

		public int Id_enemy {
			get;
			set;
		}

		public int Counter_Defeats {
			get;
			set;
		}

		public int Deck_Unlocked {
			get;
			set;
		}

		public override string ToString ()
		{
			string szTest = string.Format ("[Enemies_defeated_x_profile_BE: Id={0}, Id_enemy={1}, Id_profile={2}, Counter_Defeats={3}, Deck_Unlocked={4}, Created={5}, Modified={6}]", Id, Id_enemy, Id_profile, Counter_Defeats, Deck_Unlocked, Created, Modified);
			return szTest;
		}

		#region Conversores

		public DRAVIVIA.Enemies_defeated_BE Convert<K> () where K : DRAVIVIA.Enemies_defeated_BE
		{
			DRAVIVIA.Enemies_defeated_BE futureE = this;
			return futureE;
		}

		#endregion
	}
}
namespace DRAVIVIA
{
	/// <summary>
	/// Newer per-profile enemy record; unlike the other DRAVIVIA records it keeps its own modified
	/// timestamp.
	/// </summary>
	public class Enemies_defeated_BE : ProfileTransactionalBE
	{
		#region Constructor

		public Enemies_defeated_BE()
		{
		}

		#endregion

		#region Declaración de Propiedades

		/// <summary>
		/// Obtiene o establece el id que representa al enemigo. 
		/// </summary>
		public int id_enemy {get;set;}

		/// <summary>
		/// Obtiene o establece el Contador de veces que el estudiante ha derrotado al enemigo actual. 
		/// </summary>
		public int counter_defeats {get;set;}

		public DateTime modified { get; set; }
		#endregion

		#region Conversores

		#region Operador de Conversion JSON
		public static implicit operator Enemies_defeated_BE(ZALDARO.Enemies_defeated_x_profile_BE obj)
		{
			return new DRAVIVIA.Enemies_defeated_BE
			{
				id = obj.Id,
				created = obj.Created,

				id_profile = obj.Id_profile,
				id_enemy = obj.Id_enemy,
				counter_defeats = obj.Counter_Defeats,
				modified = obj.Modified
			};
		}
		#endregion

		#region Operador de Conversión a objeto
		/// <summary>
		/// Both "created" and "modified" must be present and parseable, or DateTime.Parse throws.
		/// </summary>
		public static implicit operator Enemies_defeated_BE(SimpleJSON.JSONNode node)
		{
			return new DRAVIVIA.Enemies_defeated_BE
			{
				id = 0,
				id_profile = node["id_profile"].AsInt,
				id_enemy = node["id_enemy"].AsInt,
				counter_defeats = node["counter_defeats"].AsInt,
				created = DateTime.Parse(node["created"]),
				modified = DateTime.Parse(node["modified"])
			};
		}

		#endregion

		#region Operador de Conversión a JSON
 
		/// <summary>
		/// deckUnblocked is sent only to the 2016 server; otherwise the argument is ignored.
		/// </summary>
		public JSONObject ToServerJSON(int deckUnblocked = 0)
		{
			var jsonEDP = new JSONObject(JSONObject.Type.OBJECT);

			jsonEDP.AddField("id_enemy", id_enemy.ToString());

			// Zero-pads the profile id to eight digits in Ixmelio APK mode, as in the assignment
			// record.
			if(ProjectValues.IsIxmelioApkMode == true) jsonEDP.AddField("id_profile", id_profile.ToString("D8"));
			else jsonEDP.AddField("id_profile", id_profile.ToString());

			jsonEDP.AddField("counter_defeats", counter_defeats.ToString());

			if(ProjectValues.UseServer2016)
			{
				jsonEDP.AddField("deck_Unblocked", deckUnblocked.ToString());
			}

			jsonEDP.AddField("created", created.ToString("yyyy-MM-dd HH:mm:ss"));
			jsonEDP.AddField("modified", modified.ToString("yyyy-MM-dd HH:mm:ss"));

			return jsonEDP;
		}

		#endregion

		#endregion
	}
}
