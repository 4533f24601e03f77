/*
 * Collects the relative paths of backend web services, the root addresses they are joined to, and
 * helpers that build paths and installer download addresses. Plain constants are paths relative to
 * a root. The Contest helpers append a contest id and a suffix to a shared prefix. APK_UPDATE_URL
 * picks an address from the app mode and the running platform. GetInstallerDownloadUrl builds one
 * from a caller's base address and version.
 */
using UnityEngine;

public class WebServicesURLs
{
	public const string WS_GET_KEY = @"service/generatePublicKey";

	/** Obtiene la data para actualizar el perfil (simulación de asignaciones nuevas) */
	public const string WS_GET_UPDATE_LIST = @"service/requestAssignmentsSyncDown";
	public const string WS_SEND_PROGRESS_NAME = @"service/send_profile_progress";
	public const string WS_CREATE_PROFILE = @"profile/createpm";

	/** Obtiene la nueva información del server en base a la info enviada */
	public const string WS_GET_UPDATEDATA_NAME = @"service/updateData";
	public const string WS_PROFILE_ASSOCIATE_DEVICE = @"profile/associateDeviceById";
	public const string WS_GET_BY_IDS = @"profile/getById";
	public const string WS_GET_PROFILES_BY_CODE = @"profile/wsGetProfilesByCode";
	public const string WS_UPDATE_GET_BUNDLE_VERSION = "";
    public const string PLAYSTORE_URL = "http://play.google.com/store/apps/details?id=com.ZalsaFen.OraculoMatemagico";

	#region Classromm Services
	public const string WS_CLASSROOM_GETASSIGNMENTSIDS = @"ixmelio/classroom/getAssignmentsId";
	public const string WS_CLASSROOM_ASSOCIATE = @"ixmelio/profile/associateClassroom";
	public const string WS_CLASSROOM_GETASSIGNMENT = @"ixmelio/classroom/assignment";
	public const string WS_CLASSROOM_GETCLASSROOM  = @"ixmelio/profile/getClassroom";
	public const string WS_CLASSROOM_DOWNLOADPROFILE = @"ixmelio/profile/download";
	#endregion
	
	#region Utility services
	public const string WS_GET_DATETIME = @"DateTimeSync.php";
	public const string WS_GET_APKVERSION = @"version.php";
	public const string WS_CHECK_APKBUNDLE = @"version/check_for_updates";
	public const string WS_CHECK_APKPLAYSTORE = @"api/version/apk-playstore";
	#endregion
	
	//COntest endpoint
	public abstract class Contest {
		public const string WS_GET_ENROLLED = "app/contest?type=enrolled";
		public const string WS_GET_FINISHED = "app/contest?type=finished";
		public const string WS_GET_DETAILS = "app/contest/";
		/// <summary>
		/// Example: contest 42 gives "app/contest/42/status". The other helpers differ only in the
		/// suffix after the id.
		/// </summary>
		public static string WS_GET_STATUS(int contestId) { return WS_GET_DETAILS + contestId + "/status"; }
		public static string WS_GET_PACKAGES(int contestId) { return WS_GET_DETAILS + contestId + "/packages/ids"; }
		public static string WS_SEND_PACKAGE(int contestId) { return WS_GET_DETAILS + contestId + "/packages/results"; }
		public static string WS_SEND_ENEMY(int contestId) { return WS_GET_DETAILS + contestId + "/enemies/results"; }
		public static string WS_GET_PROGRESS(int contestId) { return WS_GET_DETAILS + contestId + "/results"; }
		public const string WS_GET_PACKAGE = "app/package/";
	}

	public static string APK_UPDATE_URL {
		get {
			// Local-accounts mode returns the store page address, and server-login mode builds a
			// file name on the download root. Any other mode throws NotImplementedException.
			switch (ProjectValues.ApkMode) {
				case EnumAPKMode.LOCAL_ACCOUNTS:
					return PLAYSTORE_URL;
				case EnumAPKMode.SERVER_LOGIN:
					string url_PackageName;
                    switch (Application.platform)
                    {
						case RuntimePlatform.WindowsPlayer:
							// The file name embeds ProjectValues.ApkUpdateInfo. With a value of 5,
							// the Windows player gets "OM_IXMELIO_WINDOWS_V5.exe" appended to the
							// root.
							url_PackageName = "OM_IXMELIO_WINDOWS_V" + ProjectValues.ApkUpdateInfo + ".exe";
							break;
                        case RuntimePlatform.Android:
                            url_PackageName = "OM_IXMELIO_ANDROID_V" + ProjectValues.ApkUpdateInfo + ".apk";
                            break;
                        case RuntimePlatform.WindowsEditor:
                            // In the editor the name is null, and string concatenation treats null
                            // as empty, so the result is the download root alone.
                            url_PackageName = null;
                            break;
                        default:
							// Any platform other than the Windows player, Android or the Windows
							// editor throws here instead of returning a value.
							throw new System.NotImplementedException("No se ha implementado descarga para esta plataforma.");
                    }
					return ServerURLs.BACKEND_ROOT_URL + url_PackageName;
				default:
					throw new System.NotImplementedException();
			}
        }
	}

	/// <summary>
	/// Unlike APK_UPDATE_URL, an unsupported platform returns null here instead of throwing.
	/// Example: Android with version 5 gives baseUrl + "OM_IXMELIO_ANDROID_V5.apk".
	/// </summary>
	public static string GetInstallerDownloadUrl(string baseUrl, int version) {
		// Uses the same file-name pattern as APK_UPDATE_URL, but takes the version as an argument
		// instead of reading ProjectValues.ApkUpdateInfo.
		switch (Application.platform) {
			case RuntimePlatform.WindowsPlayer:
				return baseUrl + "OM_IXMELIO_WINDOWS_V" + version + ".exe";
            case RuntimePlatform.Android:
                return baseUrl + "OM_IXMELIO_ANDROID_V" + version + ".apk";
            case RuntimePlatform.WindowsEditor:
                return baseUrl + "OM_IXMELIO_ANDROID_V" + version + ".apk";
            default:
				// The error is logged only when debugging is allowed, and callers must handle the
				// null result either way.
				if (ProjectValues.AllowDebugging) Debug.LogError("No se ha implementado descarga para esta plataforma.");
				return null;
		}
	}

	/// <summary>
	/// Root addresses that the relative service paths are appended to. APK_UPDATE_URL builds its
	/// downloads on BACKEND_ROOT_URL.
	/// </summary>
	public class ServerURLs {
		public const string GALTAREX_ROOT_URL = @"http://10.240.100.200:8086/";
		public const string IXMELIO_ROOT_URL_123 = @"http://192.168.123.1:8086/";
		public const string IXMELIO_ROOT_URL_1 = @"http://192.168.1.1:8086/";
		
		public const string PRODUCTION_ROOT_URL = @"http://oraculo.example/";
		public const string DEVELOP_ROOT_URL = @"http://203.0.113.10/om-api/";
		public const string PREPRODUCTION_ROOT_URL = @"http://203.0.113.11/om-api/";
		public const string STRESS_SERVER_URL = @"http://203.0.113.12/om-api-test/";
        public const string BACKEND_ROOT_URL = @"https://downloads.example/dinamic/";
	}
}
