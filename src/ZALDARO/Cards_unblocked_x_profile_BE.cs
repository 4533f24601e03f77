using System;

using SQLite;

namespace ZALDARO
{
	/// <summary>
	/// Older card record; the explicit interface method converts it to the DRAVIVIA shape through that
	/// type's implicit operator.
	/// </summary>
	public class Cards_unblocked_x_profile_BE : ProfileTransactionalBE, IConvertible<DRAVIVIA.Cards_unblocked_x_profile_BE>
	{
		public Cards_unblocked_x_profile_BE()
		{
		}

		public int Id_card {
			get;
			set;
		}

		public int Counter_unblocks {
			get;
			set;
		}

		// Agregamos el contador de cartas dentro del deck.
		public int Counter_deck {
			get;
			set;
		}

		public override string ToString ()
		{
			string szTest = string.Format ("[Cards_unblocked_x_profile_BE: Id={0}, Id_card={1}, Id_profile={2}, Counter_unblocks={3}, Counter_deck={4}, Created={5}, Modified={6}]",Id, Id_card, Id_profile, Counter_unblocks, Counter_deck, Created.ToString (), Modified.ToString() );

			return szTest;
		}

		#region Conversores

		/// <summary>
		/// The generic parameter K is never used; the conversion is always to
		/// DRAVIVIA.Cards_unblocked_x_profile_BE.
		/// </summary>
		DRAVIVIA.Cards_unblocked_x_profile_BE IConvertible<DRAVIVIA.Cards_unblocked_x_profile_BE>.Convert<K> ()
		{
			DRAVIVIA.Cards_unblocked_x_profile_BE futureE = this;
			return futureE;
		}

		#endregion
	}
}
namespace DRAVIVIA
{
	using ZALDARO;
	using SimpleJSON;
	using System;
	/// <summary>
	/// Newer per-profile card record, holding how many times a card was unlocked and how many times
	/// it sat in the deck.
	/// </summary>
	public class Cards_unblocked_x_profile_BE : ProfileTransactionalBE
	{
		#region Constructor

		public Cards_unblocked_x_profile_BE()
		{
		}

		#endregion

		#region Declaración de Propiedades

		/// <summary>
		/// Obtiene o establece el id que representa a la carta (card). 
		/// </summary>
		public int id_card
		{
			get;
			set;
		}

		/// <summary>
		/// Obtiene o establece el Contador de veces que se ha desbloqueado la carta en cuestión.  
		/// </summary>
		public int counter_unblocks
		{
			get;
			set;
		}

		/// <summary>
		/// Obtiene o establece el Contador de veces que la carta ha estado en deck.  
		/// </summary>
		public int counter_deck
		{
			get;
			set;
		}

		#endregion

		#region Conversores

		#region Operador de Conversion JSON

		/// <summary>
		/// The older Modified value is not copied, so the converted record keeps the default
		/// modified value.
		/// </summary>
		public static implicit operator Cards_unblocked_x_profile_BE(ZALDARO.Cards_unblocked_x_profile_BE cUxPBE23)
		{
			return new DRAVIVIA.Cards_unblocked_x_profile_BE {
				id = cUxPBE23.Id,
				created = cUxPBE23.Created,
				
				id_profile = cUxPBE23.Id_profile,
				id_card = cUxPBE23.Id_card,
				counter_unblocks = cUxPBE23.Counter_unblocks,
				counter_deck = cUxPBE23.Counter_deck
			};
		}

		#endregion

		#region Operador de Conversión a datos para PATCH JSON

		/// <summary>
		/// The 2016 server gets a keyed object; the other branch appends bare values, so their
		/// order id_card, counter_unblocks, counter_deck is part of the format and must not change.
		/// </summary>
		public static implicit operator JSONObject(Cards_unblocked_x_profile_BE obj)
		{
			var jsonAssignment = new JSONObject(JSONObject.Type.OBJECT);
			if(ProjectValues.UseServer2016)
			{
				jsonAssignment.AddField("id_card", obj.id_card.ToString());
				jsonAssignment.AddField("id_profile", obj.id_profile.ToString());
				jsonAssignment.AddField("counter_unblocks", obj.counter_unblocks.ToString());
				jsonAssignment.AddField("counter_deck", obj.counter_deck.ToString());
				jsonAssignment.AddField("created", obj.created.ToString("yyyy-MM-dd HH:mm:ss"));
				// "modified" is filled from created, so both timestamps sent are the same.
				jsonAssignment.AddField("modified", obj.created.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			else
			{
				// En versión 2017, se manda en forma posicional.
				jsonAssignment.Add(obj.id_card);
				jsonAssignment.Add(obj.counter_unblocks);
				jsonAssignment.Add(obj.counter_deck);
			}
			return jsonAssignment;
		}
		
		#endregion

		#region Operador de Conversión a objeto

		/// <summary>
		/// Id is set to 0 because the server row id is not read. DateTime.Parse throws if "created"
		/// is missing or malformed.
		/// </summary>
		public static implicit operator Cards_unblocked_x_profile_BE(JSONNode node)
		{
			return new DRAVIVIA.Cards_unblocked_x_profile_BE {
				id = 0,
				created = DateTime.Parse(node["created"]),
				id_profile = node["id_profile"].AsInt,
				id_card = node["id_card"].AsInt,
				counter_unblocks = node["counter_unblocks"].AsInt,
				counter_deck= node["counter_deck"].AsInt
			};
		}

		#endregion

		#endregion
	}
}
