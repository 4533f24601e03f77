using System;
using SQLite;
using ZALDARO;


#region Version 2
namespace ZALDARO
{
	/// <summary>
	/// Older exercise result row, with one integer column for each outcome.
	/// </summary>
	public class Exercise_x_profile_BE
	{
		public Exercise_x_profile_BE()
		{
		}

		//// the PrimaryKey attribute is used to determine which field in the table is the main key to uniquely identify each 
		//// entry.
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public int Id_exercise { get; set; }
			
		public int Id_profile { get; set; }

		public int Id_assignment { get; set; }

		public int Correct { get; set; }

		public int Incorrect { get; set; }

		public int Incomplete { get; set; }

		public DateTime Created { get; set; }

		public override string ToString ()
		{
			string szTest = string.Format ("[Exercise_x_profile_BE: Id={0}, Id_exercise={1}, Id_profile={2}, Id_assignment={3}, Correct={4}, Incorrect={5}, Incomplete={6}, Created={7}]", Id, Id_exercise, Id_profile, Id_assignment, Correct, Incorrect, Incomplete, Created);
			return szTest;
		}
	}
}
#endregion

namespace DRAVIVIA
{
	using SQLite;
	using SimpleJSON;
	using System;
	using ZALDARO;
	using static AppConstants;

	/// <summary>
	/// Newer exercise result, holding one status instead of three counters.
	/// </summary>
	public class Exercise_x_profile_BE : ProfileTransactionalBE
	{
		#region Constructor

		public Exercise_x_profile_BE()
		{
		}

		#endregion

		#region Declaración de Propiedades

		/// <summary>
		/// Obtiene o establece el id que representa al Exercise. 
		/// </summary>
		public int id_exercise
		{
			get;
			set;
		}
		/// <summary>
		/// Obtiene o establece el id que representa al assignment. 
		/// </summary>
		public int id_assignment
		{
			get;
			set;
		}
		/// <summary>
		/// Correcto/Incorrecto/Incompleto.
		/// </summary>
		public EnumExerciseStatus status
		{
			get;
			set;
		}

		/// <summary>
		/// Obtiene o establece la cantidad de tiempo que se tardaron completando los ejercicios. 
		/// </summary>
		[Ignore]
		public int timeSpent
		{
			get;
			set;
		}

		#endregion

		#region Conversores

		#region Operador de Conversión a datos para PATCH JSON

		/// <summary>
		/// The single status is spread over three flags for the server, so exactly one of correct,
		/// incorrect and incomplete is "1" for those three statuses.
		/// </summary>
		public static implicit operator JSONObject(Exercise_x_profile_BE obj)
		{
			var jsonAssignment = new JSONObject(JSONObject.Type.OBJECT);
			jsonAssignment.AddField("id_exercise", obj.id_exercise.ToString());
			jsonAssignment.AddField("id_profile", obj.id_profile.ToString());
			jsonAssignment.AddField("id_assignment", obj.id_assignment.ToString());
			jsonAssignment.AddField("correct", (obj.status == EnumExerciseStatus.Correct ? 1 : 0).ToString());
			jsonAssignment.AddField("incorrect", (obj.status == EnumExerciseStatus.Incorrect ?  1 : 0).ToString());
			jsonAssignment.AddField("incomplete", (obj.status == EnumExerciseStatus.Incomplete ? 1 : 0).ToString());
			jsonAssignment.AddField("created", obj.created.ToString("yyyy-MM-dd HH:mm:ss"));
			return jsonAssignment;
		}

		#endregion


		#endregion
	}
}
