/*
 * Defines the current-schema advice entity, which adds a title, a description and a graphic path
 * to the MasterBE base fields. Two implicit conversions create it, one from an old
 * ZALDARO.Advice_BE row (the cast used by its Convert) and one from a SimpleJSON node.
 */
using System;
using DRAVIVIA;
using GardaTro;
using SimpleJSON;

namespace DRAVIVIA
{
    public class Advice_BE : MasterBE
    {
        public Advice_BE()
        {
        }

        /// <summary>
        /// Titulo del Consejo Asociado
        /// </summary>
        /// <value>The title.</value>
        public string title
        {
            get;
            set;
        }

        /// <summary>
        /// Description / Body of the Advice
        /// </summary>
        /// <value>The description.</value>
        public string description
        {
            get;
            set;
        }

        /// <summary>
        /// Relative path of the graphic
        /// </summary>
        /// <value>The graphic.</value>
        public string graphic
        {
            get;
            set;
        }

		/// <summary>
		/// Copies the shared base fields plus title, Description and Graphic, while Grade and
		/// Id_File of the old row are dropped.
		/// </summary>
		public static implicit operator Advice_BE(ZALDARO.Advice_BE a)
		{
			return new Advice_BE
			{
				id = a.Id,
				created = a.Created,
				modified = a.Modified,
				deleted = a.Deleted,
				title =a.title,
				description = a.Description,
				graphic = a.Graphic
			};
		}

		/// <summary>
		/// Null-like text fields become empty strings, ids and deleted use AsInt, and created and
		/// modified go through DateTime.Parse, which throws when the field is missing or
		/// unparseable.
		/// </summary>
		public static implicit operator Advice_BE(JSONNode jN)
		{
			return new Advice_BE
			{
				id = jN["id"].AsInt,
				title = jN["title"].IsSomewayNull() ? string.Empty : jN["title"].Value,
				description = jN["description"].IsSomewayNull() ? string.Empty : jN["description"].Value,
                created = DateTime.Parse(jN["created"].Value),
				modified = DateTime.Parse(jN["modified"].Value),
				deleted	= jN["deleted"].AsInt,
				graphic = jN["graphic"].IsSomewayNull() ? string.Empty : jN["graphic"].Value
			};
		}
    }
}
