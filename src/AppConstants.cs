/*
 * Gathers the values shared across the app in one static class: guest profile defaults, grade
 * ranges, database names and limits, JSON keys, audio ids, rewards and training settings.
 * GetDefaultErrorMessage is the only method, and it maps an error enum value to a Spanish message
 * for display. The nested classes and enums sort the rest by area. In Profile, GRADES_RANGES must
 * stay declared before DEFAULT_GRADE_RANGE and GRADES, because static initializers run in textual
 * order.
 */
using UnityEngine;

public static class AppConstants
{
	public const int PROFILE_GUEST_ID = -1;
	public const string GUEST_USER_NAME = "Matemago";
	public const string GUEST_USER_LAST = "Invitado";
	public const string GUEST_USER_NICK = "Invitado";
	public const string GUEST_USER_SEX = "M";

	/// <summary>
	/// NO_ERROR and ERROR_UNHANDLED return plain text. Every other case returns the same headline,
	/// then a newline, then a detail line wrapped in Unity rich-text size and color tags. The label
	/// must have rich text enabled, or the tags show as literal text. For example,
	/// ERROR_PROCESS_TIMEOUT yields the headline and then the timeout detail at size 60 in teal.
	/// Any value not listed falls to the default detail.
	/// </summary>
	public static string GetDefaultErrorMessage(EnumErrorTypes error) {
		string colorSize = "\n<size=60><color=teal>";
		string endColorSize = "</color></size>";
		switch (error) {
		case EnumErrorTypes.NO_ERROR :
			return "Respuesta correcta";
		case EnumErrorTypes.ERROR_UNHANDLED :
			return "¡Oh no! ¡No se logró hacer conexión!";
		case EnumErrorTypes.ERROR_BAD_CONNECTION :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Revisa tu conexión de red" + endColorSize;
		case EnumErrorTypes.ERROR_WS_UNHANDLED_ERROR :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Verificar la respuesta del servidor" + endColorSize;
		case EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT:
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Verificar el formato de la respuesta del servidor" + endColorSize;
		case EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Formato JSON inválido" + endColorSize;
		case EnumErrorTypes.ERROR_WS_INVALID_IMEI_FORMAT :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Formato IMEI inválido" + endColorSize;
		case EnumErrorTypes.ERROR_WS_INVALID_TOKEN :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Token inválido" + endColorSize;
		case EnumErrorTypes.ERROR_PROCESS_TIMEOUT :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Tiempo de espera agotado" + endColorSize;
		case EnumErrorTypes.PROCESS_CANCELED :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Proceso cancelado" + endColorSize;
		case EnumErrorTypes.ERROR_WS_TRANSACTION_ERROR :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Verificar la transacción" + endColorSize;
		case EnumErrorTypes.ERROR_NOT_FOUND :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Elemento no encontrado" + endColorSize;
		case EnumErrorTypes.ERROR_WS_BAD_REQUEST :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Revisar Solicitud" + endColorSize;
		// ERROR_UNPROCESSABLE has no body of its own, so it falls through and shares the
		// forbidden-request text.
		case EnumErrorTypes.ERROR_UNPROCESSABLE :
		case EnumErrorTypes.ERROR_WS_FORBIDDEN :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Solicitud no permitida" + endColorSize;
		case EnumErrorTypes.ERROR_WS_INVALID_PROFILE_TOKEN :
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Token de perfil no valido" + endColorSize;
		default:
			return "¡Oh no! ¡No se logró hacer conexión!" + colorSize + "Indeterminado" + endColorSize;
		}
	}


	public enum EnumExerciseDifficulties
	{
		EASY = 1,
		MEDIUM = 2,
		HARD = 3
	}

	public enum EnumSubjects
	{
		NUMEROMAGIA = 1,
		INTUICION_MAGIA = 2,
		MENTE_PODEROSA = 3,
		PRACTICO_MATEMAGIA = 4,
		ESQUEMAS_MATEMAGICOS = 5,
		SOLIDOMANCIA = 6,
	}

	/// <summary>
	/// NONE, VOID, NoTheme and ACMathRoom are all aliases of 0. A zero value cannot be told apart
	/// by name, and ToString on it may return any of them. The numbered values start at 7, one past
	/// the last EnumSubjects value.
	/// </summary>
	public enum EnumSubjects2017
	{
		NONE = 0,
		VOID = NONE,
		NoTheme = NONE,
		ACMathRoom = NONE,
		NUMEROMAGIA = 7,
		GLIFOMANCIA = 8,
		SOLIDOMAGIA = 9,
		AUGUROMANCIA = 10
	}

	public abstract class Logo
	{
		protected Logo() {
		}

		/// <summary>
		/// The width of 2560 against the height of 1920 gives a 4:3 ratio.
		/// </summary>
		public static readonly Vector2 STANDALONE_REFERENCE_RESOLUTION = new Vector2(2560, 1920);
	}
	public static class Profile
	{
		/// <summary>
		/// Groups school grades under one selectable key. GradeIds holds the array reference passed
		/// in, not a copy, so changes made through either reference are seen by both.
		/// </summary>
		public class GradeRange
		{
			public GradeRange(int id, string key, string name, int[] gradeIds) {
				Id = id;
				Key = key;
				Name = name;
				GradeIds = gradeIds;
			}

			public int Id { get; private set; }
			public string Key { get; private set; }
			public string Name { get; private set; }
			public int[] GradeIds { get; private set; }
		}

		public const string GENDER_MALE = "M";
		public const string GENDER_FEMALE = "F";
		public const string NO_GENDER = "E";

		public const int MAX_AMOUNT_IN_DB = 40;
		public const int MAX_OFFLINE_PROFILE_ID = 1000;
		public const int NO_CLASSROOM = 0;
		/// <summary>
		/// The first entry covers grades 5 and 6, and the second covers grades 7 and 8. The two
		/// fields below index and project this array, so it must stay non-empty and declared above
		/// them.
		/// </summary>
		public static readonly GradeRange[] GRADES_RANGES = {
			new GradeRange(1, "5-6", "5to - 6to de Primaria", new int[] {5, 6}),
			new GradeRange(2, "1-2", "1ro - 2do de Secundaria", new int[] {7, 8}),
		};
		public static readonly GradeRange DEFAULT_GRADE_RANGE = GRADES_RANGES[0];
		/// <summary>
		/// Projects each range to its Key, giving {"5-6", "1-2"} in the same order as
		/// GRADES_RANGES.
		/// </summary>
		public static readonly string[] GRADES = System.Array.ConvertAll(GRADES_RANGES, x => x.Key);
	}

	public enum EnumProfileMode
	{
		ONLINE = 0,
		OFFLINE = 1
	}
	public enum EnumProfileSave
	{
		PROFILE = 0,
		TRAINING = 1,
		GAME = 2,
		ALL = 3
	}

	public static class DTime
	{
		public const int DAYS_IN_A_MONTH = 30;
		public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
		public const string DB_SYNCAPPTIME_REGNAME = "syncAppTime";
		public const string DB_SYNCAPPTIME_BASEDATEREGNAME = "dbDataLastSyncDate";
	}
	public static class DataBase
	{
		/// <summary>
		/// DATABASE_NAME and DATABASE_NAME_3 hold the same file name. The wildcard in the search
		/// pattern matches both that name and DATABASE_NAME_2_4.
		/// </summary>
		public const string DATABASE_NAME = "OraculoDB_v3.db";
		public const string DATABASE_SEARCHPATTERN = "OraculoDB_v*.db";
		public const string DATABASE_NAME_2_4 = "OraculoDB_v2.4.db";
		public const string DATABASE_NAME_3 = "OraculoDB_v3.db";

		public const int NO_ID = 0;
		public const int NO_ADVICE = 0;
		public const int MAX_AMOUNT_OF_ASSIGNMENT_X_PROFILE = 1000;
		public const int MAX_AMOUNT_OF_ASSIGNMENT_X_PROFILE_AFTER_CLEANUP = 200;
		public const int ASSIGNMENT_COMPLETED = 100;
		public const int ALLOWED = 1;
		public const int NOT_ALLOWED = 0;
		public const int DB_DELETED_ROW = 1;
	}
	public static class DownSync
	{
		/// <summary>
		/// The inner quotes are escaped, so the string matches the div markup literally. CLOSEDIV
		/// gives the end of the enclosed value.
		/// </summary>
		public const string PLAYSTORE_VERSION_OPENDIV = "<div class=\"content\" itemprop=\"softwareVersion\">";
		public const string PLAYSTORE_VERSION_CLOSEDIV = "</div>";
	}
	public enum EnumExerciseStatus
	{
		Incorrect = 0,
		Correct = 1,
		Incomplete = 2
	}
	public static class GameAudio
	{
		public const int BGM_MAINTHEME = 1;
		public const int BGM_TRAINING = 2;
		public const int BGM_ADVENTURE = 3;
		public const int BGM_TUTORIAL = 4;
		public const int BGM_DUEL = 5;
		public const int UI_DRAWHAND = 22;
		public const int UI_DRAWCARD = 23;
		public const int UI_KILLCARD = 24;
	}
	public static class JSON
	{
		public const string WS_ASSIGNMENT = "assignments";
		public const string WS_SERVERTIME = "serverTime";
	}
	public static class JSONResponse
	{
		public const string WWW_SUCCESS = "SUCCESS";
		public const string WWW_ERROR = "ERROR";
		public const string WWW_OK = "OK";
		public const string WWW_RESULT = "Result";
		public const string WWW_MESSAGE = "Message";
		public const string NICKNAME_SEPARATOR = "_";
		/// <summary>
		/// The value -1 matches what string.IndexOf returns when the separator is absent.
		/// </summary>
		public const int NICKNAME_NOT_FOUND_INDEX = -1;
	}
	public static class PlayerPref
	{
		public const string MIGRATION_KEY = "Migrated";
		public const int MIGRATION_VALUE = 1;
		public const string PHONE_STATE_PERMISSION_INFO_KEY = "IsStatePermissionInfoShowed";
		public const int PHONE_STATE_PERMISSION_INFO_VALUE = 1;
	}
	public static class Reward
	{
		/// <summary>
		/// The amounts step down from 60 to 30 to 15, each half of the one before.
		/// </summary>
		public const int GoldOnFirstSolve = 60;
		public const int GoldOnSolve = 30;
		public const int Repeated_03 = 15;
	}
	public static class Security
	{
		public const string SECRET_MENU_PASSWORD = "1814";
	}
	public enum SyncResult
	{
		IdNonExistent = 0,
		WSTError = 1,
		BDError = 2,
		Correct = 3
	}
	public static class Training
	{
		public const int ALLOW_FOR_ALL_FOR_MARKET = 0;
		public const int ALLOW_FOR_ALL_FOR_DEFAULT_ASGM = 1;
		public const int ALLOW_ONLY_FOR_CONTEST = 2;
		public const int MIN_ASSIGNMENT2017_DIFFICULTY = 4;
		public const string TRANING_TITLE_TRAINING_MODE = "Entrenamiento";
		public const string TRANING_TITLE_ADVICE_MODE = "Consejos";
		/// <summary>
		/// In the names, LEFT and RIGTH give the drag direction: dragging left shows higher grades,
		/// and dragging right shows other grades. CENTER drops the direction.
		/// </summary>
		public const string INITIAL_MESSAGE_LEFT = "Toca y arrastra hacia la izquierda para ver contenido de grados superiores";
		public const string INITIAL_MESSAGE_RIGTH = "Toca y arrastra hacia la derecha para ver contenido de otros grados";
		public const string INITIAL_MESSAGE_CENTER = "Toca y arrastra para ver contenido de otros grados";

		public const int EXERCISE_GUI_OA = 1;
		public const int EXERCISE_GUI_OGA = 5;
	}
}
