using System;
using DRAVIVIA;
using GardaTro;
using SimpleJSON;
using System.IO;

namespace DRAVIVIA
{
    public class Alternative_BE : MasterBE
    {
        public Alternative_BE()
        {
        }

        /// <summary>
        /// Draft form of the Alternative
        /// Like a raw answer, can be letter, mathExp or graphic
        /// </summary>
        /// <value>The desc.</value>
        public string description
        { 
            get;
            set;
        }

        /// <summary>
        /// Alternatives can be Texts, Formulas or either graphics with a corresponding value
        /// </summary>
        /// <value>The graphic.</value>
        public string graphic
        {
            get;
            set;
        }

        /// <summary>
        /// Enunciate of the Alternative
        /// An alternative can be a text, a formula or either graphics with a corresponding value
        /// </summary>
        /// <value>The type of the enunciate.</value>
        public int enunciate_type
        {
            get;
            set;
        }

        /// <summary>
        /// Exercise's ID that this Alternative is using
        /// </summary>
        /// <value>The exercise ID.</value>
        public int id_exercise
        {
            get;
            set;
        }

        /// <summary>
        /// Flag for checking if this alternative is correct for the MCP or not
        /// </summary>
        /// <value><c>true</c> if is correct; otherwise, <c>false</c>.</value>
        public int is_correct
        {
            get;
            set;
        }

		/// <summary>
		/// Correct_value has no target and is lost. enunciate_type is set to 0 because the older
		/// type has no such field.
		/// </summary>
		public static implicit operator Alternative_BE(ZALDARO.Alternative_BE a)
		{
			return new Alternative_BE
			{
				id = a.Id,
				created = a.Created,
				modified = a.Modified,
				deleted = a.Deleted,
				description = a.Desc,
				graphic = a.Graphic_alternative,
				enunciate_type = 0,
				id_exercise = a.Id_exercise,
				is_correct = a.Is_correct
			};
		}

		public static implicit operator Alternative_BE(JSONNode jN)
		{
			return new Alternative_BE
			{
				id = jN["id"].AsInt,
				created = DateTime.Parse(jN["created"].Value),
				modified = DateTime.Parse(jN["modified"].Value),
				deleted	= jN["deleted"].AsInt,
				description = jN["desc"].IsSomewayNull() ? string.Empty : jN["desc"].Value,
				graphic = jN["graphic_alternative"].IsSomewayNull() ? null : Path.GetFileName((string)jN["graphic_alternative"]),
				enunciate_type = jN["enunciate_type"].AsInt,
				id_exercise	= jN["id_exercise"].AsInt,
				is_correct = jN["is_correct"].AsInt
			};
		}
    }
}
