/*
 * Wraps the classroom web services as coroutines that are run by yielding on them. Each service
 * builds a TWST request to a server endpoint and adds the app token, the ids or codes and the
 * client version info. It then yields on TokenMultiprocessTransaction with a cancel flag and
 * copies the transaction's error into LastProcessError. Last, it parses the JSON body into a
 * result type and passes that to the callback, which is called with null when the request or the
 * parse fails. The assignment download delegates parsing to ParseClassroomAssignmentJSON, which
 * also collects image URLs. GetClassroom and AssociateClassroom replace their outcome with
 * DebugClassroomSync values while its IsTesting flag is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using System.Linq;
using DRAVIVIA;
using System.IO.Compression;

public class ClassroomSync : WebSyncHandler {


	#region Constuctors

	/// <summary>
	/// Prefix put in front of every log and warning message written by this class.
	/// </summary>
	private static readonly string CN = OMUtilities.DebugClassNameLabel<ClassroomSync>();
	public ClassroomSync() : base() { }

	#endregion


	#region WebServices

	/// <summary> OBTIENE POSIBLES ASIGNACIONES (TOMOS) DESCARGABLES </summary>
	public IEnumerator GetAssignmentsIds(int classroomId, Action<List<AssignmentInfo>> onReturn, RefBool cancel) {

		if(ProjectValues.AllowDebugging) Debug.Log(CN + "Obteniendo lista de tomos a descargar...: " + "classroomId:" + classroomId);

		var wst = new TWST(NetworkValues.ServerURL + "ixmelio/classroom/getAssignmentsId", WebSyncHandler.Tool_GetDeviceInfoParams(), true, 35f);

		// ADD PARAMETROS
		wst.Params.AddField("token", NetworkValues.AppToken);
		wst.Params.AddField("id_classroom", classroomId);
		AddVersionInfo(wst.Params); // AÑADE INFO DEL CLIENTE.

		// REALIZA PROCESO
		yield return wst.TokenMultiprocessTransaction(cancel);
		// The transaction error is copied before parsing so that IsLastProcessOK reflects the
		// request. The catch below can then overwrite it, so a malformed body also reaches callers
		// as an error.
		LastProcessError = wst.LastProcessError;
		// OBTIENE RESPUESTA
		List<AssignmentInfo> result = null;
		if(IsLastProcessOK){
			try {
				JSONNode dataAsgmntsId = JSONNode.Parse(wst.LastPetition.text)["data"];
				// Each element of the "data" array is converted through the AssignmentInfo
				// implicit operator. An empty array gives an empty list rather than null.
				result = dataAsgmntsId.ToList().ConvertAll (x => (AssignmentInfo)x);
			} catch {
				if(ProjectValues.AllowDebugging) Debug.LogWarning (CN +"Error al convertir JSONNode a List<AssignmentInfo>");
				LastProcessError = EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE;
			}
		}
		// Count is read only when result is non-null, so this log line cannot throw on a failed
		// request.
		if(ProjectValues.AllowDebugging) Debug.Log(CN + (IsLastProcessOK && result!=null? ("...se obtubieron " + result.Count + " elementos."): "...error, no se obtubieron elementos."));
		if(ProjectValues.AllowDebugging) Debug.Log (CN + (result!=null? "Return: " + result : "Return null."));
		// FIN
		if(onReturn!=null) onReturn (result);

	}

	/// <summary> ASOCIA EL USUARIO (PROFILE) A UN SALON VIRTUAL </summary>
	public IEnumerator AssociateClassroom(int profileId, string classroomCode, Action<Classroom_BE> onReturn, RefBool cancel) {

		if(ProjectValues.AllowDebugging) Debug.Log(CN + "Asociando perfil a salón...: " + "profileId:" + profileId + " classroomCode:" + classroomCode);

		var wst = new TWST(NetworkValues.ServerURL + "ixmelio/profile/associateClassroom", WebSyncHandler.Tool_GetDeviceInfoParams(), true, 35f);

		// ADD PARAMETROS
		wst.Params.AddField("token", NetworkValues.AppToken);
		wst.Params.AddField("id_profile", profileId.ToString());
		wst.Params.AddField("code_classroom", classroomCode);
		AddVersionInfo(wst.Params); // AÑADE INFO DEL CLIENTE.

		// REALIZA PROCESO
		yield return wst.TokenMultiprocessTransaction(cancel);
		LastProcessError = wst.LastProcessError;
		// OBTIENE RESPUESTA
		Classroom_BE result = null;
		if(IsLastProcessOK){
			try {
				// The classroom is read from data.classroom, whereas GetClassroom casts "data"
				// itself. A parse failure here leaves LastProcessError as the transaction set it,
				// so callers must check the result for null.
				JSONNode jSON_classroom = JSONNode.Parse(wst.LastPetition.text)["data"]["classroom"];
				result = (Classroom_BE)jSON_classroom;
			} catch {
				if(ProjectValues.AllowDebugging) Debug.LogWarning (CN +"Error al convertir JSONNode a Classroom_BE");
			}
		}
		if(ProjectValues.AllowDebugging) Debug.Log(CN + (IsLastProcessOK? "...se obtubo un elemento.": "...error, no se obtubieron elementos."));

		// SI ES TEST
		if (DebugClassroomSync.IsTesting) {
			// The test override runs after the real request has finished and replaces both its
			// error and its result.
			LastProcessError = DebugClassroomSync.StaticInstance.WSResult;
			// The debug classroom is returned only when the code passed in equals the configured
			// ClassroomCode; any other code yields null.
			result = classroomCode == DebugClassroomSync.StaticInstance.ClassroomCode? DebugClassroomSync.StaticInstance.InfoDebug : null;
		}

		if(ProjectValues.AllowDebugging) Debug.Log (CN + (result!=null? "Return: " + result : "Return null."));
		// FIN
		if(onReturn!=null) onReturn (result);

	}

	/// <summary> OBTIENE DESDE EL SERVICIO EL SALON ASOCIADO AL USUARIO (PROFILE) </summary>
	public IEnumerator GetClassroom(int profileId, int classroomId, Action<Classroom_BE> onReturn, RefBool cancel = null) {

		if(ProjectValues.AllowDebugging) Debug.Log(CN + "Obteniendo salón...: " + "profileId:" + profileId + " classroomId:" + classroomId);

		var wst = new TWST(NetworkValues.ServerURL + "ixmelio/profile/getClassroom", WebSyncHandler.Tool_GetDeviceInfoParams(), true, 35f);

		// ADD PARAMETROS
		wst.Params.AddField("token", NetworkValues.AppToken);
		wst.Params.AddField("id_profile", profileId.ToString());
		wst.Params.AddField("id_classroom", classroomId.ToString());
		AddVersionInfo(wst.Params); // AÑADE INFO DEL CLIENTE.

		// REALIZA PROCESO
		yield return wst.TokenMultiprocessTransaction(cancel);
		// LastProcessError drives IsLastProcessOK, which decides whether the body below is parsed
		// at all.
		LastProcessError = wst.LastProcessError;
		// OBTIENE RESPUESTA
		Classroom_BE result = null;
		if(IsLastProcessOK){
			try {
				JSONNode jSON_classroom = JSONNode.Parse(wst.LastPetition.text)["data"];
				result = (Classroom_BE)jSON_classroom;
			} catch {
				if(ProjectValues.AllowDebugging) Debug.LogWarning (CN +"Error al convertir JSONNode a Classroom_BE");
				LastProcessError = EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE;
			}
		}
		if(ProjectValues.AllowDebugging) Debug.Log(CN + (IsLastProcessOK? "...se obtubo un elemento.": "...error, no se obtubieron elementos."));

		// SI ES TEST
		if (DebugClassroomSync.IsTesting) {
			LastProcessError = DebugClassroomSync.StaticInstance.WSResult;
			// Here the match is made on the numeric id, so a GetClassroom call with a different
			// classroomId returns null while testing.
			result = classroomId == DebugClassroomSync.StaticInstance.ClassroomId? DebugClassroomSync.StaticInstance.InfoDebug : null;
		}

		if(ProjectValues.AllowDebugging) Debug.Log (CN + (result!=null? "Return: " + result : "Return null."));
		// FIN
		if(onReturn!=null) onReturn (result);

	}

	/// <summary> OBTIENE UNA ASIGNACIÓN (TOMO) PARA DESCARGARSE </summary>
	public IEnumerator GetClassroomAssignment(int classroomId, int assignmentId, Action<AssignmentClass, List<Tuple<ImgResType, string>>> onReturn, RefBool cancel) {

		if(ProjectValues.AllowDebugging) Debug.Log(CN + "Obteniendo tomos de salon...: " + "classroomId="+classroomId + " assignmentId="+assignmentId);

		var wst = new TWST(NetworkValues.ServerURL + "ixmelio/classroom/assignment", WebSyncHandler.Tool_GetDeviceInfoParams(), true, 35f);

		// ADD PARAMETROS
		wst.Params.AddField("token", NetworkValues.AppToken);
		wst.Params.AddField("id_classroom", classroomId);
		wst.Params.AddField("id_assignment", assignmentId);
		AddVersionInfo(wst.Params); // AÑADE INFO DEL CLIENTE.

		// REALIZA PROCESO
		yield return wst.TokenMultiprocessTransaction(cancel);
		LastProcessError = wst.LastProcessError;
		// OBTIENE RESPUESTA
		AssignmentClass asgmC = null;
		List<Tuple<ImgResType, string>> downloadFiles = null;
		// parseOk starts true so that, on a failed request, the log condition depends only on
		// IsLastProcessOK.
		bool parseOk = true;
		if(IsLastProcessOK){
			// A parse failure sets both outputs to null but does not change LastProcessError. The
			// callback then receives two nulls even though IsLastProcessOK may still hold.
			parseOk = ParseClassroomAssignmentJSON(wst.LastPetition.text, out asgmC, out downloadFiles);
		}
		// downloadFiles.Count is reached only when the request and the parse both succeeded, and
		// in that case the list is non-null.
		if(ProjectValues.AllowDebugging) Debug.Log(CN + (IsLastProcessOK && parseOk? "...se obtubo un assigment y " + downloadFiles.Count + " imagenes para descargar." : "...error, no se obtubieron elementos."));
		if(ProjectValues.AllowDebugging) Debug.Log (CN + (asgmC!=null?  "Return: " + asgmC + "; " + downloadFiles : "Return null."));
		// FIN
		if(onReturn!=null) onReturn (asgmC, downloadFiles);

	}

	/// <summary> OBTIENE DESDE SALON UN PERFIL PARA SINCRONIZAR </summary>
	public IEnumerator GetClassroomProfile(string profileCode, string classroomCode, Action<ProfileClass> onReturn, RefBool cancel, Action<bool> onUnprocessableCauseLocalClassroom) {

		if(ProjectValues.AllowDebugging) Debug.Log(CN + "Obteniendo perfil desde salon...: " + "classroomCode="+classroomCode + " profileCode="+profileCode);

		var wst = new TWST(NetworkValues.ServerURL + "ixmelio/profile/download", WebSyncHandler.Tool_GetDeviceInfoParams(), true, 35f);

		// ADD PARAMETROS
		wst.Params.AddField("token", NetworkValues.AppToken);
		wst.Params.AddField("code_classroom", classroomCode);
		wst.Params.AddField("code_profile", profileCode);
		AddVersionInfo(wst.Params); // AÑADE INFO DEL CLIENTE.

		// REALIZA PROCESO
		yield return wst.TokenMultiprocessTransaction(cancel);
		LastProcessError = wst.LastProcessError;
		// OBTIENE RESPUESTA
		ProfileClass result = null;
		// Stays false unless the server refuses the request because of the classroom code, as
		// checked below.
		bool unprocessableCauseLocalClassroom = false;
		if(IsLastProcessOK){
			// FIN EXITO
			try {
				// The profile sits under a top-level "profile" key, not under "data" as in the
				// other services.
				JSONNode nodeProfile = JSONNode.Parse(wst.LastPetition.text)["profile"];
				result = (ProfileClass)nodeProfile;
				// Al leerse este archivo, se espera que el proceso de sincronización fue exitoso. Por tanto se establece la fecha de la ultima exitosa sincronización igual a la fecha de sincronización que reporta el servicio en el perfil.
				result.Profile.last_sync_date = result.Profile.modified;
			} catch {
				// FIN ERROR
				if(ProjectValues.AllowDebugging) Debug.LogWarning (CN +"Error al convertir JSONNode a AssignmentClass");
			}
		} else if(LastProcessError == EnumErrorTypes.ERROR_UNPROCESSABLE) {
			// FIN ERROR
			try {
				// On an unprocessable response the body is read as a validation error object, with
				// each field name mapped to an array of messages.
				if (wst.LastPetition!=null && wst.LastPetition.text!=null) {
					JSONNode nodeObj = JSONNode.Parse(wst.LastPetition.text);
					if (nodeObj!=null) {
						JSONNode errorArray = nodeObj["code_classroom"];
						// Only the first message for "code_classroom" is compared. If the first
						// one is anything other than "validation.web_classroom", the flag stays
						// false.
						if (errorArray!=null && errorArray.Count>0 && errorArray[0]!=null && errorArray[0].Value=="validation.web_classroom") {
							unprocessableCauseLocalClassroom = true;
						}
					}
				}
			} catch {
				if(ProjectValues.AllowDebugging) Debug.LogWarning (CN +"Error al leer respuesta JSONNode.");
			}
		}

		if(ProjectValues.AllowDebugging) Debug.Log(CN + (IsLastProcessOK? "...se obtubo un elemento.": "...error, no se obtubieron elementos."));
		if(ProjectValues.AllowDebugging) Debug.Log (CN + (result!=null? "Return: " + result : "Return null."));
		// FIN
		if(onReturn!=null) onReturn (result);
		// The flag callback runs after onReturn. It is false on success and on every error other
		// than this one case.
		if(onUnprocessableCauseLocalClassroom!=null) onUnprocessableCauseLocalClassroom (unprocessableCauseLocalClassroom);

	}
	#endregion

	#region Util

	/// <summary>Lee la información de un AssignmentClass JSON en lote y obtiene una instancia de AssignmentClass y una lista de archivos necesarios a descargar por el AssignmentClass.
	/// result: TRUE=LECTURA EXITOSA, FALSE=FALLO DE LECTURA</summary>
	public static bool ParseClassroomAssignmentJSON(string data, out AssignmentClass asgmC, out List<Tuple<ImgResType, string>> downloadFiles){
		try {
			// OBTIENE ASIGNMENTS A LEER
			JSONNode jSON_assignment = JSONNode.Parse(data)["data"][0];
			asgmC = (AssignmentClass)jSON_assignment;
			// ANALIZA IMAGENES

			JSONNode aux;
			// A double quote character, which is stripped from image values before the URL is
			// built. For example, the JSON text "\"pic.png\"" becomes pic.png before it is passed
			// to GetImageURL.
			string atr = "\"";
			var downFiles = new List<Tuple<ImgResType, string>>();
			JSONNode jSON_questions = jSON_assignment["exercises"];
			// aux is captured by both lambdas and reused for each lookup. The list therefore
			// follows exercise order: a question's image first, then the images of its
			// alternatives.
			jSON_questions.ToList().ForEach (question => {
				aux = question["graphic_enunciate"];
				// Only questions with a non-null graphic_enunciate add an entry, so text-only
				// questions contribute nothing to the list.
				if(!aux.IsNull) downFiles.Add(new Tuple<ImgResType, string>(ImgResType.Question, ComNetworkValues.GetImageURL(aux.Value.Replace (atr, string.Empty))));
				JSONNode jSON_repsuestas = question["alternatives"];
				jSON_repsuestas.ToList().ForEach (answer => {
					aux = answer["graphic_alternative"];
					if(!aux.IsNull) downFiles.Add(new Tuple<ImgResType, string>(ImgResType.Alternative, ComNetworkValues.GetImageURL(aux.Value.Replace (atr, string.Empty))));
				});
			});
			// The list is assigned only after the whole traversal completes. Any exception while
			// reading returns false and sets both outputs to null, so no partial list escapes.
			downloadFiles = downFiles;
			return true; // LECTURA EXITOSA.
		} catch {
			if(ProjectValues.AllowDebugging) Debug.LogWarning (CN +"Error al convertir JSONNode a AssignmentClass");
			asgmC = null;
			downloadFiles = null;
			return false; // FALLO DE LECTURA.
		}
	}

	#endregion

	#region Subclasses

	/// <summary>
	/// Lightweight description of a downloadable assignment as returned by GetAssignmentsIds.
	/// </summary>
	public struct AssignmentInfo {
		public int Id {get; set;}
		public string Name {get; set;}
		public int SubjectId {get; set;}
		/// <summary>
		/// Reads "id", "name" and "id_subject" from one element of the response array. Name goes
		/// through the JSONNode-to-string conversion, and the ids through AsInt.
		/// </summary>
		public static implicit operator AssignmentInfo(JSONNode jN) {
			return new AssignmentInfo() {
				Id = jN["id"].AsInt,
				Name = jN["name"],
				SubjectId = jN["id_subject"].AsInt
			};
		}
	}

	#endregion
}
