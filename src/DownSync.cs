/*
 * Checks the server for application updates and pulls assignment content down into the local
 * database. The coroutines return results through callbacks and also through the inherited
 * LastProcessError, which each step overwrites and the next step checks before it goes on.
 * ProcessDataUpdateInfo drives a data sync. It takes the list that GetDataUpdateInfo returns and
 * fetches each assignment with GetAsignmentDataUpdateById. It then hands each one to
 * ProccessAsignmentDataUpdate, which downloads its images through DownloadFiles before writing
 * rows. The new data date is stored only at the end. The version checks rely on
 * CheckRequireUpdate, which compares versions one numeric component at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Security.Cryptography;
using SimpleJSON;

#region APPLICATION_CLASSROOM

#region WEB
/// <summary>
/// Inherits LastProcessError and the request helpers AddTokenParam, AddVersionInfo and
/// Tool_GetDeviceInfoParams from WebSyncHandler; none of them are declared here.
/// </summary>
public class DownSync : WebSyncHandler
{
	/// <summary>
	/// Prefix put in front of every debug log line written by this class.
	/// </summary>
	private static readonly string CN = OMUtilities.DebugClassNameLabel<DownSync>();

	#region VERSIONS (NTS)

	/// <summary>
	/// Reads result.version from the api/version/apk-playstore response. The callback receives null
	/// when the request fails or the body can't be read; it receives the parsed value otherwise.
	/// </summary>
	private IEnumerator GetApkVersionFromPlayStore(Action<string> onReturn)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Obteniendo versión APK...");

		var wst = new TWST(NetworkValues.ServerURL + "api/version/apk-playstore", null, true);

		yield return wst.TokenMultiprocessTransaction();

		// Copies the transaction outcome so that callers reading LastProcessError see it.
		LastProcessError = wst.LastProcessError;

		string webVersionBundle = null;

		if (IsLastProcessOK)
		{
			try
			{
				webVersionBundle = JSONNode.Parse(wst.LastPetition.text)["result"]["version"];
			}
			catch (Exception e)
			{
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning(CN + "Error al convertir JSONNode a Contest_BE: " + e.Message);

				// A body that can't be parsed counts as a failure even though the request itself
				// succeeded, so the log line and the caller both see an error.
				LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
			}
		}

		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + (IsLastProcessOK ? "...versión obtenida: " + webVersionBundle : "Error al obtener la versión: " + wst.LastProcessError));

		if (onReturn != null)
			onReturn.Invoke(webVersionBundle);
	}

	/// <summary>
	/// Fetches the published version and compares it with the local one. Any fetch failure or empty
	/// version resolves to false, so a network error reads the same as "no update needed".
	/// </summary>
	[Obsolete("CheckRequireApkUpdateForIxmelioByVersionCode y CheckRequirePlaystoreApkUpdate deben ser transformados en un solo método que use un solo servicio.")]
	private IEnumerator CheckRequirePlaystoreApkUpdate(Action<bool> onReturn)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Verificando si se necesita actualizacion APk...");

		bool requireUpdate = false;

		string webVersionCode = null;

		// Yielding the nested coroutine runs it to completion before the local webVersionCode is
		// read.
		yield return GetApkVersionFromPlayStore(x => webVersionCode = x);

		if (IsLastProcessOK && !String.IsNullOrEmpty(webVersionCode))
			requireUpdate = CheckRequireUpdate(webVersionCode);
		else if (ProjectValues.AllowDebugging)
			Debug.LogWarning(CN + "No se ha obtenido la versión web.");

		onReturn(requireUpdate);
	}

	[Obsolete("CheckRequireApkUpdateForIxmelioByVersionCode y CheckRequirePlaystoreApkUpdate deben ser transformados en un solo método que use un solo servicio.")]
	private IEnumerator CheckRequireApkUpdateForIxmelioByVersionCode(Action<bool, String> onReturn)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Verificando si se necesita actualizacion APk por VersionCode...");

		bool requireUpdate = false;

		string apkUrl = null;

		var wst = new TWST(
			NetworkValues.ServerURL + "version/check_for_updates",
			Tool_GetDeviceInfoParams(),
			true
		);

		AddTokenParam(wst);
		wst.Params.AddField("bundleVersion", ProjectValues.VersionCode);
		// Marks the request as coming from the Android platform, as the inline note says.
		wst.Params.AddField("platform", "0"); //0 Android
		// Requests a relative URL; relative values are resolved below against ServerURL.
		wst.Params.AddField("url_relative", "1");

		AddVersionInfo(wst.Params);

		yield return wst.TokenMultiprocessTransaction();

		LastProcessError = wst.LastProcessError;

		if (IsLastProcessOK)
		{
			try
			{
				var jVersion = JSON.Parse(wst.LastPetition.text);

				if (jVersion["status"].IsNumber && jVersion["status"].AsInt == 0) //deprecado
				{ }
				else if (jVersion["status"].IsNumber && jVersion["status"].AsInt == 1 && jVersion["url"].IsString) //actualizar
				{
					requireUpdate = true;

					apkUrl = jVersion["url"].Value;

					if (!apkUrl.StartsWith("http://") &&
						!apkUrl.StartsWith("https://") &&
						!apkUrl.StartsWith("ftp://") &&
						!apkUrl.StartsWith("file://") &&
						!apkUrl.StartsWith("gopher://"))
					{
						apkUrl = NetworkValues.ServerURL + jVersion["url"].Value;
					}
				}
				else
					LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
			}
			catch 
			{ LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT; }
		}

		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + (IsLastProcessOK ? "...verificación realizada. " + (requireUpdate ? "Url: " + apkUrl : "No se requiere actualización.") : "...ocurrio un error en la verificación."));

		onReturn(requireUpdate, apkUrl);
	}

	/// <summary>
	/// Uses the same request and status handling as CheckRequireApkUpdateForIxmelioByVersionCode
	/// but sends no platform field. Status 0 gives (false, null), status 1 with a url gives (true,
	/// resolved url), and any other reply sets ERROR_WS_RESPONSE_FORMAT.
	/// </summary>
	public IEnumerator CheckRequireApplicationUpdate(Action<bool, String> onReturn)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Verificando si se necesita actualizacion de la aplicación...");

		var wst = new TWST(
			NetworkValues.ServerURL + "version/check_for_updates",
			Tool_GetDeviceInfoParams(),
			true
		);

		AddTokenParam(wst);
		wst.Params.AddField("bundleVersion", ProjectValues.VersionCode);
		wst.Params.AddField("url_relative", "1");

		AddVersionInfo(wst.Params);

		yield return wst.TokenMultiprocessTransaction();

		LastProcessError = wst.LastProcessError;

		bool requireUpdate = false;

		string apkUrl = null;

		if (IsLastProcessOK)
		{
			try
			{
				var jVersion = JSON.Parse(wst.LastPetition.text);

				if (jVersion["status"].IsNumber && jVersion["status"].AsInt == 0) //deprecado
				{ }
				else if (jVersion["status"].IsNumber && jVersion["status"].AsInt == 1 && jVersion["url"].IsString) //actualizar
				{
					requireUpdate = true;

					apkUrl = jVersion["url"].Value;

					if (!apkUrl.StartsWith("http://") &&
						!apkUrl.StartsWith("https://") &&
						!apkUrl.StartsWith("ftp://") &&
						!apkUrl.StartsWith("file://") &&
						!apkUrl.StartsWith("gopher://"))
					{
						// The relative URL is prefixed with ServerURL, the same as in the
						// Android-specific check.
						apkUrl = NetworkValues.ServerURL + jVersion["url"].Value;
					}
				}
				else
					LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;
			}
			catch
			{ LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT; }
		}

		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + (IsLastProcessOK ? "...verificación realizada. " + (requireUpdate ? "Url: " + apkUrl : "No se requiere actualización.") : "...ocurrio un error en la verificación."));

		onReturn(requireUpdate, apkUrl);
	}

	/// <summary>
	/// Reads "version" from version.php with a plain request that carries no parameters. The second
	/// callback argument here is the web version string, not a download URL, and it is null when
	/// the request failed.
	/// </summary>
	public IEnumerator CheckRequireApkUpdateForIxmelioByBundleVersion(Action<bool, String> onReturn)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Verificando si se necesita actualizacion APk por VersionCode...");

		bool requireUpdate = false;

		var wst = new WST(
			NetworkValues.ServerURL + "version.php", null
		);

		yield return wst.MultiprocessTransaction();

		LastProcessError = wst.LastProcessError;

		string webVersionCode = IsLastProcessOK ? JSON.Parse(wst.LastPetition.text)["version"] : null;

		// A failed or empty response skips the comparison and leaves requireUpdate false.
		if (IsLastProcessOK && !String.IsNullOrEmpty(wst.LastPetition.text))
			requireUpdate = CheckRequireUpdate(webVersionCode);
		else if (ProjectValues.AllowDebugging)
			Debug.LogWarning(CN + "No se ha obtenido la versión web.");

		onReturn(requireUpdate, webVersionCode);
	}

	/// <summary>
	/// Compares dot-separated integer versions component by component, and the first differing
	/// component decides the result. For web 1.3.0 against local 1.2.9, index 0 ties and index 1
	/// gives 3 &gt; 2, so the result is true. Web 1.2.9 against local 1.3.0 gives false, and equal
	/// versions give false. Versions with a different number of components, such as "1.3" against
	/// "1.2.9", also give false, as does a web string that fails to parse.
	/// </summary>
	private static bool CheckRequireUpdate(String webVersionCode)
	{
		var requireUpdate = false;

		var localVersionSplit = Application.version.Split('.').Select(x => Int32.Parse(x)).ToArray();

		var webVersionSplit = localVersionSplit;

		try
		{
			webVersionSplit = webVersionCode.Split('.').Select(x => int.Parse(x)).ToArray();
		}
		catch (Exception e)
		{
			if (ProjectValues.AllowDebugging)
				Debug.LogError(CN + "Error al parsear la versión del playstore: " + e);

			// A web version that can't be parsed resolves to "no update" instead of throwing to
			// the caller.
			return requireUpdate;
		}

		if (webVersionSplit.Length == localVersionSplit.Length)
		{
			for (int i = 0; i < webVersionSplit.Length; i++)
			{
				if (webVersionSplit[i] != localVersionSplit[i])
				{
					// Only the first differing component counts; later components are ignored once
					// the break is reached.
					requireUpdate = (webVersionSplit[i] > localVersionSplit[i]);
					break;
				}
			}

			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "...actualizacion " + (requireUpdate ? "necesaria." : "no necesaria."));
		}
		else if (ProjectValues.AllowDebugging)
			Debug.LogError(CN + "La versión obtenida de la web no tiene el formato adecuado.");

		return requireUpdate;
	}

	#endregion

	#region DataUpdate

	/// <summary>
	/// Asks requestAssignmentsSyncDown which assignments changed since the local data date. The
	/// callback receives the whole response text only when its "assignments" array is non-empty. It
	/// receives null both when nothing changed and on error, so callers must read LastProcessError
	/// to tell these apart.
	/// </summary>
	public IEnumerator GetDataUpdateInfo(Action<string> onReturn)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Obteniendo DataUpdateList desde el WS...");


		string url = NetworkValues.ServerURL + "service/requestAssignmentsSyncDown";

		var wst = new TWST(
			url,
			Tool_GetDeviceInfoParams(),
			false
		);

		wst.Params.AddField("token", NetworkValues.AppToken);
		wst.Params.AddField("db_structure", ProjectValues.DBStructureVersion);
		// Uses the same format that ProcessDataUpdateInfo later writes back, so each sync asks
		// from the date stored by the previous one.
		wst.Params.AddField("date_app", ProjectValues.DBDataVersion.ToString("yyyy-MM-dd HH:mm:ss"));

		AddVersionInfo(wst.Params);

		yield return wst.TokenMultiprocessTransaction();

		LastProcessError = wst.LastProcessError;

		string result = IsLastProcessOK ? (JSON.Parse(wst.LastPetition.text)["assignments"].Count > 0 ? wst.LastPetition.text : null) : null;

		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + (IsLastProcessOK ? "..." + (result != null ? "se requiere update: " + result : "no se requiere update.") : "...ha acurrido un error al obtener la respuesta del WS: " + wst.LastProcessError));

		onReturn(result);
	}

	/// <summary>
	/// Processes each assignment listed in the info text in order: fetch, apply, then report
	/// progress. With 4 ids, onProgress receives 0.25, 0.5, 0.75 and 1.0. The loop stops at the
	/// first failure or cancellation, and assignments applied before the stop stay written. The
	/// stored data date advances only when every assignment succeeds.
	/// </summary>
	public IEnumerator ProcessDataUpdateInfo(string dataUpdateInfo, Action<float> onProgress, RefBool cancel)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Procesando data de actualización...");

		if (String.IsNullOrEmpty(dataUpdateInfo))
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "...no hay data para actualizar.");

			// Having nothing to update counts as success, so callers can treat a null result from
			// GetDataUpdateInfo like a finished sync.
			LastProcessError = EnumErrorTypes.NO_ERROR;

			yield break;
		}

		int lastIndexUpdated = 0;

		DateTime initDate;

		var asgIds = GetAssignmentsIdsFromDataUpdateInfo(dataUpdateInfo, out initDate);

		for(lastIndexUpdated=0; lastIndexUpdated < asgIds.Length; lastIndexUpdated++)
		{
			// Cancellation is checked before each assignment, and the same flag is also passed
			// down so that a request already running can stop.
			if (cancel.Value)
			{
				LastProcessError = EnumErrorTypes.PROCESS_CANCELED;
				break;
			}

			string data = null;

			yield return GetAsignmentDataUpdateById(
				asgIds[lastIndexUpdated],
				ProjectValues.DBDataVersion,
				x => data = x,
				cancel
			);

			if (IsLastProcessOK)
			{
				yield return ProccessAsignmentDataUpdate(data, cancel);

				if(IsLastProcessOK)
					onProgress((lastIndexUpdated + 1f) / (float) asgIds.Length);
				else
					break;
			}
			else
				break;
		}
		
		if (IsLastProcessOK)
		{
			var jr = JSON.Parse(dataUpdateInfo);

			// The new data version is the server's date_app from the info response, not the device
			// clock.
			var newDBDataVersion = DateTime.Parse(jr["date_app"].Value);

			var daoGame = new DRAVIVIA.DaoGame();

			// Persists the date in the "dbDataLastSyncDate" row and updates the in-memory value
			// through ComProjectValues, so the next GetDataUpdateInfo sends it.
			var g = daoGame.dbo_Select_ByName("dbDataLastSyncDate");
			g.modified = DateTime.Today;
			g.value = newDBDataVersion.ToString("yyyy-MM-dd HH:mm:ss");
			ComProjectValues.SetDBDataVersion(newDBDataVersion);
			// The row's stored modified value is this SyncPlusAppTime, which replaces the
			// DateTime.Today assigned above.
			g.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
			daoGame.dbo_Update(g);

			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "...proceso de data realizado. DBDataVersion=" + ProjectValues.DBDataVersion);
		}
		else if (LastProcessError == EnumErrorTypes.PROCESS_CANCELED)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "...operación cancelada por usuario");
		}
		else
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "...ocurrio un error.");
		}
	}

	/// <summary>
	/// Fetches the full update payload for one assignment from service/updateData; send_data=1 asks
	/// for the data itself. The callback receives the raw response text, or null when the request
	/// failed or was cancelled.
	/// </summary>
	public IEnumerator GetAsignmentDataUpdateById(int asgId, DateTime requestDate, Action<string> onReturn, RefBool cancel)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Obteniendo DataUpdate Asignment id=" + asgId + " desde " + requestDate + "...");

		string url = NetworkValues.ServerURL + "service/updateData";

		var wst = new TWST(
			url,
			Tool_GetDeviceInfoParams(),
			false
		);

		wst.Params.AddField("token", NetworkValues.AppToken);
		wst.Params.AddField("db_structure", ProjectValues.DBStructureVersion);
		wst.Params.AddField("date_app", requestDate.ToString("yyyy-MM-dd HH:mm:ss"));
		wst.Params.AddField("send_data", 1.ToString()); //Enviar data
		wst.Params.AddField("id_assignment", asgId.ToString());

		AddVersionInfo(wst.Params);

		yield return wst.TokenMultiprocessTransaction(cancel);

		LastProcessError = wst.LastProcessError;

		string updateData = IsLastProcessOK ? wst.LastPetition.text : null;
		
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + (IsLastProcessOK ? "...se ha obtenido los datos de actualización." : "Ha acurrido un error al obtener la respuesta del WS: " + LastProcessError));

		onReturn(updateData);
	}

	/// <summary>
	/// Picks the handler by the IsIxmelioApkMode flag. Both handlers leave their outcome in
	/// LastProcessError for ProcessDataUpdateInfo to check.
	/// </summary>
	public IEnumerator ProccessAsignmentDataUpdate(string updateData, RefBool cancel)
	{
		if (ProjectValues.IsIxmelioApkMode)
			yield return ProccessAsignmentDataUpdate_IxmelioMode(updateData, cancel);
		else
			yield return ProccessAsignmentDataUpdate_PlaystoreMode(updateData, cancel);
	}

	/// <summary>
	/// Parses the payload with ClassroomSync and marks the assignment as allowed for all. It
	/// downloads the listed files first and stores the assignment only if every download succeeded.
	/// A payload that can't be parsed sets ERROR_WS_INVALID_JSON_RESPONSE.
	/// </summary>
	public IEnumerator ProccessAsignmentDataUpdate_IxmelioMode(string updateData, RefBool cancel)
	{
		AssignmentClass asgmC;
		List<Tuple<ImgResType, string>> downloadFiles;

		if (ClassroomSync.ParseClassroomAssignmentJSON(updateData, out asgmC, out downloadFiles))
		{
			asgmC.Assignment.allowed_for_all = 1;

			yield return DownloadFiles(downloadFiles, cancel);

			if (IsLastProcessOK)
				ClassroomDownloadManager.UpdateOrInsertAssignmentClass(asgmC);
		}
		else
			LastProcessError = EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE;
	}

	/// <summary>
	/// Collects the image URLs from the insert and update sections for exercises, alternatives and
	/// advice. Each URL is tagged with an ImgResType, which selects its folder in DownloadFiles.
	/// Rows are written only after all images have downloaded. An empty payload is only logged and
	/// leaves LastProcessError as the fetch set it.
	/// </summary>
	public IEnumerator ProccessAsignmentDataUpdate_PlaystoreMode(string updateData, RefBool cancel)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Procesando data de actualización: " + updateData + "...");

		if (!String.IsNullOrEmpty(updateData))
		{
			var jUpdateData = JSON.Parse(updateData);

			var downloadList = new List<Tuple<ImgResType, String>>();

			downloadList.AddRange( JSONReader.ReadURLs(jUpdateData["insert"]["url_images"]["exercise"]).ConvertAll<Tuple<ImgResType, String>>(x => new Tuple<ImgResType, string>(ImgResType.Question, x)));
			downloadList.AddRange( JSONReader.ReadURLs(jUpdateData["update"]["url_images"]["exercise"]).ConvertAll<Tuple<ImgResType, String>>(x => new Tuple<ImgResType, string>(ImgResType.Question, x)));
			downloadList.AddRange( JSONReader.ReadURLs(jUpdateData["insert"]["url_images"]["alternative"]).ConvertAll<Tuple<ImgResType, String>>(x => new Tuple<ImgResType, string>(ImgResType.Alternative, x)));
			downloadList.AddRange( JSONReader.ReadURLs(jUpdateData["update"]["url_images"]["alternative"]).ConvertAll<Tuple<ImgResType, String>>(x => new Tuple<ImgResType, string>(ImgResType.Alternative, x)));
			downloadList.AddRange( JSONReader.ReadURLs(jUpdateData["insert"]["url_images"]["advice"]).ConvertAll<Tuple<ImgResType, String>>(x => new Tuple<ImgResType, string>(ImgResType.Advice, x)));
			downloadList.AddRange( JSONReader.ReadURLs(jUpdateData["update"]["url_images"]["advice"]).ConvertAll<Tuple<ImgResType, String>>(x => new Tuple<ImgResType, string>(ImgResType.Advice, x)));

			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "..." + downloadList.Count + " imagenes para descargar...");

			yield return DownloadFiles(downloadList, cancel);

			if (IsLastProcessOK)
			{
				if (ProjectValues.AllowDebugging)
					Debug.Log(CN + "...insertando imagenes en la BD...");

				try
				{
					UpdateContentWithTransactions(jUpdateData);
				}
				catch(Exception e)
				{
					if (ProjectValues.AllowDebugging)
						Debug.LogError(CN + " Error irrecuperable en la actualización en la BD. Enviando mensaje de error: " + e.Message);

					// Database exceptions end here and are reported through LastProcessError, so
					// ProcessDataUpdateInfo stops the loop instead of throwing.
					LastProcessError = EnumErrorTypes.ERROR_DB_UNHANDLED_ERROR;
				}

				if (ProjectValues.AllowDebugging)
					Debug.Log(CN + "...data procesada.");
			}
			else
			{
				if (ProjectValues.AllowDebugging)
					Debug.Log(CN + "...error en la descarga de archivos.");
			}
		}
		else if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "...data vacia.");

		yield break;
	}

	/// <summary>
	/// Applies the payload table by table in the order assignment, exercise, advice, alternative.
	/// For each table, "insert" rows go through dbo_InsertOrUpdate, "update" rows through
	/// dbo_UpdateOrInsert, and "deleted" rows through dbo_Update, so deleted rows are updated
	/// rather than removed. An exception is logged and rethrown, and tables written before it keep
	/// their changes.
	/// </summary>
	public void UpdateContentWithTransactions(JSONNode jUpdateData)
	{
		try
		{
			var dao_asignment = new DRAVIVIA.DaoAssignment();

			dao_asignment.dbo_InsertOrUpdate( JSONReader.ReadAssignmentsFromJSON(jUpdateData["insert"]["table_assignment"]) );
			dao_asignment.dbo_UpdateOrInsert( JSONReader.ReadAssignmentsFromJSON(jUpdateData["update"]["table_assignment"]) );
			dao_asignment.dbo_Update( JSONReader.ReadAssignmentsFromJSON(jUpdateData["deleted"]["table_assignment"]) );
				
			var dao_exercise = new DRAVIVIA.DaoExercise();

			dao_exercise.dbo_InsertOrUpdate( JSONReader.ReadExercisesFromJSON(jUpdateData["insert"]["table_exercise"]) );
			dao_exercise.dbo_UpdateOrInsert( JSONReader.ReadExercisesFromJSON(jUpdateData["update"]["table_exercise"]) );
			dao_exercise.dbo_Update( JSONReader.ReadExercisesFromJSON(jUpdateData["deleted"]["table_exercise"]) );
				
			var dao_advice = new DRAVIVIA.DaoAdvice();

			dao_advice.dbo_InsertOrUpdate( JSONReader.ReadAdvicesFromJSON(jUpdateData["insert"]["table_advice"]) );
			dao_advice.dbo_UpdateOrInsert( JSONReader.ReadAdvicesFromJSON(jUpdateData["update"]["table_advice"]) );
			dao_advice.dbo_Update( JSONReader.ReadAdvicesFromJSON(jUpdateData["deleted"]["table_advice"]) );
				
			var dao_alternative = new DRAVIVIA.DaoAlternative();

			dao_alternative.dbo_InsertOrUpdate( JSONReader.ReadAlternativesFromJSON(jUpdateData["insert"]["table_alternative"]) );
			dao_alternative.dbo_UpdateOrInsert( JSONReader.ReadAlternativesFromJSON(jUpdateData["update"]["table_alternative"]) ); 
			dao_alternative.dbo_Update( JSONReader.ReadAlternativesFromJSON(jUpdateData["deleted"]["table_alternative"]) );
		}
		catch(Exception e)
		{
			if (ProjectValues.AllowDebugging)
				Debug.LogError(CN + " UpdateWithTransactions: Enviando mensaje de error. " + e.Message);

			throw;
		}
	}

	/// <summary>
	/// Downloads the files one at a time and saves each under the persistent folder for its
	/// ImgResType, using the file name taken from its URL. It stops at the first failure and leaves
	/// that error in LastProcessError. An empty list leaves LastProcessError unchanged.
	/// </summary>
	public IEnumerator DownloadFiles(List<Tuple<ImgResType, String>> files, RefBool cancel = null)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log(CN + "Iniciando descarga de " + files.Count + " archivos...");

		for(int i=0; i<files.Count; ++i)
		{
			var wst = new WST(files[i].V2);

			yield return wst.MultiprocessTransaction(cancel);

			LastProcessError = wst.LastProcessError;

			// A request that succeeds but returns no bytes is still a failure; it is reported as
			// ERROR_WS_RESPONSE_FORMAT unless the transaction already set an error.
			if (IsLastProcessOK && wst.LastPetition.bytes != null && wst.LastPetition.bytes.Length > 0)
			{
				string urlFileName = OMUtilities.GetFileNameFromURL(files[i].V2);

				var filename = StreamAssets.GetImagePersistentDir(files[i].V1) + urlFileName;

				// The name check runs first, so SaveFile is never called for a name containing
				// separators; both a rejected name and a failed save set ERROR_WS_UNHANDLED_ERROR.
				var isCorrect = IsPlainFileName(urlFileName) && AppAssetsManager.SaveFile(filename, wst.LastPetition.bytes);

				if (isCorrect)
				{
					if (ProjectValues.AllowDebugging)
						Debug.Log(CN + "...descarga correcta archivo " + i + ": " + files[i].V2);
				}
				else
				{
					if (ProjectValues.AllowDebugging)
						Debug.Log(CN + "...error al guardar el archivo " + filename);

					LastProcessError = EnumErrorTypes.ERROR_WS_UNHANDLED_ERROR;

					if (ProjectValues.AllowDebugging)
						Debug.Log(CN + "...descargas siguientes canceladas.");

					break;
				}
			}
			else
			{
				if (IsLastProcessOK)
					LastProcessError = EnumErrorTypes.ERROR_WS_RESPONSE_FORMAT;

				if (ProjectValues.AllowDebugging)
					Debug.Log(CN + "...descargas siguientes canceladas.");

				break;
			}
		}
	}

	/// <summary>
	/// Accepts a name only if it is non-empty, is not "." or "..", and contains no '/', '\\', ':'
	/// or NUL. For example, "a.png" passes while "x/a.png" and "..\\a.png" fail.
	/// </summary>
	private static bool IsPlainFileName(string name)
	{
		return !String.IsNullOrEmpty(name)
			&& name != "."
			&& name != ".."
			&& name.IndexOfAny(new[] { '/', '\\', ':', '\0' }) < 0;
	}

	/// <summary>
	/// Reads date_app into initDate and turns the assignments array into ints;
	/// {"assignments":[3,7]} yields [3, 7]. It throws if date_app can't be parsed as a DateTime.
	/// </summary>
	public static int[] GetAssignmentsIdsFromDataUpdateInfo(string dataUpdateInfo, out DateTime initDate)
	{
		var jResult = JSON.Parse(dataUpdateInfo);

		initDate = DateTime.Parse(jResult["date_app"]);

		int[] result = new int[jResult["assignments"].Count];

		for (int i=0; i<result.Length; ++i)
			result[i] = jResult["assignments"][i].AsInt;

		return result;
	}

	#endregion
}
#endregion
#endregion
