/*
 * Holds the logged-in profile and the active contest in shared static state, and moves that state
 * between the local database and the web service. LogIn calls SyncronizeProfile to merge the
 * server and local copies, loads the result into CurrentUserInfo, then sets up game values and the
 * classroom; LogOut saves, uploads and clears it. The setters change CurrentUserInfo in memory and
 * stamp Profile.modified with the session clock. The *_Sync methods then persist through DaoTools
 * and upload with UpSync when the profile is online. ComContestValues downloads contest packages
 * into a shifted id range and reports results, while Loaders and ComClassroomValues resolve the
 * current classroom.
 */
using System.Collections.Generic;
using DRAVIVIA;
using ZalnoRex;
using UnityEngine.SceneManagement;
using System;
using static AppConstants;
using GardaTro;
using System.Linq;
using System.Collections;
using UnityEngine;

public sealed class ComSessionValues : SessionValues
{
	//se utiliza para actualizar el DB cuando se termina un asignment
	public const bool UPDATE_DB_AFTER_COMPLETE_ASSIGNMENT = true;

	/// <summary>
	/// CN is prepended to the debug messages logged in this file; it is built once from the class
	/// through OMUtilities.DebugClassNameLabel.
	/// </summary>
	private static readonly string CN = OMUtilities.DebugClassNameLabel<ComSessionValues> (4, null);

	#region Session

	/// <summary>
	/// Acts only when nobody is logged in or a different profile is; otherwise it just logs. A
	/// profile that is not already in the local database is not logged in, but onReturn is still
	/// called.
	/// </summary>
	public static IEnumerator LogIn (Profile_BE userToLogin, System.Action onReturn)
	{
		if (CurrentUserInfo == null || CurrentUserInfo.Profile != userToLogin) {
			// A different user's session is fully closed first, including its upload and cleanup,
			// before the new profile is loaded.
			if (CurrentUserInfo != null && CurrentUserInfo.Profile != null)
				yield return LogOut (null);
			if (new DaoProfile ().dbo_Exist (userToLogin.id)) {
				string profileToken = null;
				// Only the token from the sync is kept; the sync result and error are ignored, so
				// login goes on with whatever the local database holds after the merge attempt.
				yield return SyncronizeProfile (userToLogin.id, (r, e, t) => {
					profileToken = t;
				});
				// The profile is read from the database after the sync, so it reflects any rows
				// the sync inserted or replaced. The token is not stored there, so it is attached
				// right after.
				DRAVIVIA.ProfileClass profileInfo = DaoTools.Select_ProfileClass_Clean (userToLogin.id);
				profileInfo.ProfileToken = profileToken;
				// CurrentUserInfo must be assigned before IncreaseCurrentSessionCount and
				// Update_CurrentUserInfo, both of which read it without a null check.
				CurrentUserInfo = profileInfo;
				IncreaseCurrentSessionCount ();
				// Saves with PROFILE mode, which writes only the profile row, including the
				// session count just incremented.
				DaoTools.Update_CurrentUserInfo (EnumProfileSave.PROFILE);
				CommandInitGameValues.InitializeGameValues ();
				// The classroom load may show popups and hit the web service. The session timer is
				// reset only after it finishes, so time spent loading is not counted.
				yield return Loaders.InitiateCurrentuserClassroom ();
				SessionTracker.StaticInstance.ResetSessionTimeCount (true);
				ZalnoRexs.Profile.LogProfileLogIn ();
			}
		} else if (ProjectValues.AllowDebugging) {
			Debug.LogError (CN + "Ya existe un usuario logeado.");
		}
		// Every path reaches this call, so callers get onReturn whether or not a login happened.
		if (onReturn != null)
			onReturn ();
	}

	/// <summary>
	/// Merges one profile between the web service and the local database. onReturn receives the
	/// SyncResult, the last web-service error and the server token. The token stays null when the
	/// server was not queried or returned no profile.
	/// </summary>
	public static IEnumerator SyncronizeProfile (int id, System.Action<SyncResult, EnumErrorTypes, string> onReturn)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "Iniciando sincronización del perfil " + id + "...");
		SyncResult result = SyncResult.Correct;
		EnumErrorTypes lastProcessError = EnumErrorTypes.NO_ERROR;
		string profileToken = null;
		DRAVIVIA.ProfileClass wsProfile = null;

		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "...obteniendo perfil " + id + " desde la BD...");
		Profile_BE dbProfile = new DaoProfile ().dbo_Select (id);
		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "...perfil " + (dbProfile != null ? string.Empty : "no") + " existe en la BD...");

		// && binds tighter than ||, so the server is queried in Ixmelio APK mode, or when a local
		// profile exists and is marked online.
		if (ProjectValues.IsIxmelioApkMode || dbProfile != null && dbProfile.IsOnline) {
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "Obteniendo perfil " + id + " desde el WS...");
			var wsh = new ProfileSync ();
			// The id is sent zero-padded to eight digits, so 42 becomes "00000042".
			yield return wsh.GetProfileById (id.ToString ("D8"), profile => {
				wsProfile = profile;
			});
			// The token and error are read after the call completes. A missing profile with no
			// error leaves wsProfile null and falls into the local-only branch below.
			profileToken = wsProfile != null ? wsProfile.ProfileToken : null;
			lastProcessError = wsh.LastProcessError;
			if (!lastProcessError.IsOk ()) {
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...error al intentar obtener el perfil del servidor.");
				result = SyncResult.WSTError;
			}
		}

		// Server and local copies present: resolve by timestamps. Server only: insert locally.
		// Local only, including when the server was not queried: Correct. Neither: IdNonExistent.
		// A web-service error skips all of this and keeps WSTError.
		if (result == SyncResult.Correct) {
			if (wsProfile != null) {
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...perfil existe en el servidor...");
				if (dbProfile != null) {
					if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...perfil existe en BD y WS, comparando...");
					yield return ResolveProfilesConflict (wsProfile, dbProfile,
						yieldLastProcessError => {
							lastProcessError = yieldLastProcessError;
						}, yieldResult => {
							result = yieldResult;
						});
				} else {
					if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...perfil solo existe en servidor, ingresando a la BD...");
					if (!DaoTools.Insert_ProfileClass (wsProfile)) {
						if (ProjectValues.AllowDebugging)
							Debug.Log (CN + "...error al ingresar a la BD.");
						result = SyncResult.BDError;
					}
				}
			} else {
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...perfil no existe en el servidor...");
				if (dbProfile != null) {
					if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...perfil solo existe en BD.");
					result = SyncResult.Correct;
				} else {
					if (ProjectValues.AllowDebugging)
						Debug.LogWarning (CN + "...perfil no existe en BD ni en WS, error.");
					result = SyncResult.IdNonExistent;
				}
			}
		}

		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + (result == SyncResult.Correct ? "...perfil sincronizado correctamente." : "...no se pudo sincronizar perfil."));
		if (onReturn != null)
			onReturn (result, lastProcessError, profileToken);
	}

	/// <summary>
	/// Decides which copy wins by comparing each side's modified time with the local
	/// last_sync_date. The outcome goes out through two callbacks, error first, then result.
	/// Neither callback is null-checked, so callers must pass both.
	/// </summary>
	private static IEnumerator ResolveProfilesConflict (DRAVIVIA.ProfileClass wsProfile, Profile_BE dbProfile, System.Action<EnumErrorTypes> onReturnlastProcessError, System.Action<SyncResult> onReturnResult)
	{
		EnumErrorTypes lastProcessError = EnumErrorTypes.NO_ERROR;
		SyncResult result = SyncResult.Correct;
		// The server copy changed after the last sync.
		if (dbProfile.last_sync_date < wsProfile.Profile.modified) {
			if (ProjectValues.AllowDebugging)
				Debug.LogWarning (CN + "...perfil servidor no está sincronizado...");
			// Both copies changed since the last sync. The local profile is uploaded over the
			// server one, but assignments the server created after the last sync are saved and
			// reinserted locally.
			if (dbProfile.last_sync_date < dbProfile.modified) {
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning (CN + "...perfil local no está sincronizado...");
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning (CN + "...conflicto! Hay cambios no sincronizados en ambos perfiles...");
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning (CN + "...el perfil local sobreescribirá al perfil servidor, pero se mantendrán los tomos no sincronizados del servidor...");
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...separando tomos no sincronizados del servidor...");
				// Assignments are collected before the upload, because the upload replaces the
				// server copy. Example: last sync at 10:00, and a server assignment created at
				// 10:20 is kept.
				var serverNewAsgm = wsProfile.Assigments.FindAll (asgm => asgm.created > dbProfile.last_sync_date);
				// The local profile takes the newer of the two modified times. Example: last sync
				// 10:00, server modified 11:00, local modified 10:30; local becomes 11:00 and is
				// saved before upload.
				if (dbProfile.modified < wsProfile.Profile.modified) {
					dbProfile.modified = wsProfile.Profile.modified;
					result = new DaoProfile ().dbo_Update (dbProfile) ? SyncResult.Correct : SyncResult.BDError;
				}
				if (result != SyncResult.BDError) {
					if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...subiendo perfil local...");
					var upsync = new UpSync ();
					// Uploads all sections with no callback; success is read afterwards from the
					// UpSync instance's state.
					yield return upsync.SendProfileProgress (dbProfile.id, null, EnumProfileSave.ALL);
					lastProcessError = upsync.LastProcessError;
					result = upsync.IsLastProcessOK ? SyncResult.Correct : SyncResult.WSTError;
					if (result.IsCorrect ()) {
						if (ProjectValues.AllowDebugging)
							Debug.Log (CN + "...insertando tomos no sincronizados de servidor en local...");
						// Server-only assignments are written locally only after the upload
						// succeeded.
						result = new DaoAssignment_x_profile ().dbo_Insert (serverNewAsgm) ? SyncResult.Correct : SyncResult.BDError;
					}
				}
			} else {
				// Only the server changed. The local profile and all its related rows are deleted,
				// then the server's full profile is inserted in their place.
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning (CN + "...no hay cambios en local luego de la ultima sincronización...");
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...borrando perfil local...");
				if (!new DaoProfile ().dbo_Delete_ProfileAndRelatedData (dbProfile.id))
					result = SyncResult.BDError;
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...ingresando perfil desde servidor la BD...");
				result = DaoTools.Insert_ProfileClass (wsProfile) ? SyncResult.Correct : SyncResult.BDError;
			}
		} else {
			// The server has nothing newer than the last sync, so the only question is whether
			// local changes need uploading.
			if (ProjectValues.AllowDebugging)
				Debug.LogWarning (CN + "...perfil servidor si está sincronizado...");
			if (dbProfile.last_sync_date < dbProfile.modified) {
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning (CN + "...perfil local no está sincronizado...");
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...subiendo perfil local...");
				var upsync = new UpSync ();
				yield return upsync.SendProfileProgress (dbProfile.id, null, EnumProfileSave.ALL);
				lastProcessError = upsync.LastProcessError;
				result = upsync.IsLastProcessOK ? SyncResult.Correct : SyncResult.WSTError;
			} else {
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning (CN + "...perfil local si está sincronizado...");
				if (ProjectValues.AllowDebugging)
					Debug.LogWarning (CN + "...no hay nada que hacer...");
				result = SyncResult.Correct;
			}
		}
		onReturnlastProcessError (lastProcessError);
		onReturnResult (result);
	}

	/// <summary>
	/// For a registered user, this saves and uploads through OnLogOut_Sync in the background, so
	/// the upload may finish after this coroutine returns. A guest's local data is deleted right
	/// away. Session state, game values and training values are cleared afterwards in both cases.
	/// </summary>
	public static IEnumerator LogOut (System.Action onReturn = null)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "Iniciando cierre de sesión....");
		// Deletes the profile with all related rows; failure is only logged and does not stop
		// logout.
		System.Action<int> deleteFromDB = profileId => {
			if (new DaoProfile ().dbo_Delete_ProfileAndRelatedData (profileId)) {
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...eliminado correctamente los datos de perfil de la BD.");
			} else if (ProjectValues.AllowDebugging) {
				Debug.LogWarning (CN + "...no se ha eliminado correctamente los datos de perfil de la BD.");
			}
		};
		if (!IsGuestUser) {
			// The id and mode are captured before CurrentUserInfo is set to null below, because
			// the upload callback can run later.
			int id = CurrentUserInfo.Profile.id;
			bool isIxmelio = ProjectValues.IsIxmelioApkMode;
			// In Ixmelio APK mode the local copy is deleted only after a successful upload, so a
			// failed upload leaves the data in the database.
			yield return OnLogOut_Sync (upOk => {
				if (isIxmelio && upOk)
					deleteFromDB (id);
			}, true);
		} else {
			deleteFromDB (CurrentUserInfo.Profile.id);
		}
		// This runs without waiting for the background upload, which already took the profile id
		// it needs.
		CurrentUserInfo = null;
		CommandInitGameValues.ResetGameValues ();
		ComTrainingValues.ClearAllValues ();
		ZalnoRexs.Profile.LogProfileLogOut ();
		if (onReturn != null)
			onReturn ();
	}

	/// <summary>
	/// Application.Quit has no effect in the Unity editor, only in a built player.
	/// </summary>
	public static void QuitOnClick ()
	{
		if (ProjectValues.AllowDebugging)
			Debug.LogError (CN + "Saliendo de la aplicación.");
		Application.Quit ();
	}

	/// <summary>
	/// This setter and the ones below change CurrentUserInfo only in memory and stamp
	/// Profile.modified. ResolveProfilesConflict compares that stamp with last_sync_date to find
	/// unsynced local changes.
	/// </summary>
	internal static void IncreaseCurrentSessionCount ()
	{
		CurrentUserInfo.Profile.cont_sessions++;
		CurrentUserInfo.Profile.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
	}

	/// <summary>
	/// Adds coins as given, with no range check, so a negative value subtracts gold.
	/// </summary>
	internal static void IncreaseCurrentGold (int coins)
	{
		CurrentUserInfo.Profile.gold += coins;
		CurrentUserInfo.Profile.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
	}

	/// <summary>
	/// Update_ProfileClass inserts this list and clears it on success, so the list holds only rows
	/// not yet stored.
	/// </summary>
	internal static void AddToCurrentAssigments (Assignment_x_profile_BE assignment)
	{
		CurrentUserInfo.Assigments.Add (assignment);
		CurrentUserInfo.Profile.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
	}

	/// <summary>
	/// Both arrays must hold exactly 60 entries; otherwise it throws before changing anything.
	/// Index i is paired with Cards[i] by position, not by id_card.
	/// </summary>
	internal static void SetCurrentCardsState (int[] counterUnblocks, int[] counterDeck)
	{
		if (counterUnblocks.Length == 60 && counterDeck.Length == 60) {
			for (int i = 0; i < 60; i++) {
				CurrentUserInfo.Cards [i].counter_unblocks = counterUnblocks [i];
				CurrentUserInfo.Cards [i].counter_deck = counterDeck [i];
			}
			CurrentUserInfo.Profile.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
		} else {
			throw new ArgumentOutOfRangeException ();
		}
	}

	/// <summary>
	/// Adds the elapsed session time, rounded to whole minutes, to total_time. It then restarts the
	/// counter so the same interval is not added twice. Example: 210 s gives 3.5, which rounds to
	/// 4. An interval under 30 s adds 0.
	/// </summary>
	internal static void UpdateCurrentTotalSessionTime ()
	{
		if (SessionTracker.StaticInstance != null) {
			CurrentUserInfo.Profile.total_time += ConvertTime (SessionTracker.StaticInstance.SessionTimeSpan, TimeUnits.MINUTES);
			CurrentUserInfo.Profile.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
			SessionTracker.StaticInstance.ResetSessionTimeCount (false);
		} else if (ProjectValues.AllowDebugging) {
			Debug.LogWarning (CN + "SessionTracker aun no iniciado!");
		}
	}

	internal static void SetCurrentHasFirstTraining (bool hasFistTraining)
	{
		CurrentUserInfo.HasFirstTraining = hasFistTraining;
		CurrentUserInfo.Profile.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
	}

	/// <summary>
	/// Setting id_classroom is followed by a profile-only save; a null argument changes nothing and
	/// is only logged.
	/// </summary>
	internal static void AttachClassroomToCurrent (Classroom_BE info)
	{
		if (info != null) {
			CurrentUserInfo.Profile.id_classroom = info.id;
			OnClassroomAttach_Sync ();
		} else if (ProjectValues.AllowDebugging) {
			Debug.LogError (CN + "El argumento no debe ser nulo.");
		}
	}

	/// <summary>
	/// Folds in session time and saves every section locally before any upload. An upload happens
	/// only for online profiles or in Ixmelio APK mode; otherwise onResult gets true.
	/// </summary>
	private static IEnumerator OnLogOut_Sync (System.Action<bool> onResult, bool doInbackground = true)
	{
		UpdateCurrentTotalSessionTime ();
		DaoTools.Update_CurrentUserInfo (EnumProfileSave.ALL);
		if (CurrentUserInfo.Profile != null && (IsOnline (CurrentUserInfo.Profile) || ProjectValues.IsIxmelioApkMode)) {
			System.Action<bool> logResult = correct => {
				if (correct) {
					if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...datos subidos correctamente a la nube.");
				} else if (ProjectValues.AllowDebugging) {
					Debug.LogWarning (CN + "...ocurrio un error al enviar los datos al servidor.");
				}
			};
			// In background mode ProcessInBackground starts the upload and this coroutine ends at
			// once. onResult fires later from the upload's callback.
			if (doInbackground && CurrentUserInfo.Profile != null) {
				BackgroundProcess.ProcessInBackground (new UpSync ().SendProfileProgress (CurrentUserInfo.Profile.id, upSyncOk => {
					logResult (upSyncOk);
					onResult (upSyncOk);
				}, EnumProfileSave.ALL));
			} else {
				bool upSyncOk = true;
				yield return new UpSync ().SendProfileProgress (CurrentUserInfo.Profile.id, r => {
					upSyncOk = r;
				}, EnumProfileSave.ALL);
				logResult (upSyncOk);
				onResult (upSyncOk);
			}
			// This ends the coroutine here so onResult is not also called with true below.
			yield break;
		}
		onResult (true);
	}

	/// <summary>
	/// Saves TRAINING data, meaning the profile row and pending assignment rows. It uploads only
	/// when that save succeeded and the profile is online; unlike the game and deck variants,
	/// Ixmelio APK mode alone does not trigger an upload.
	/// </summary>
	public static IEnumerator OnAssignmentFinished_Sync (System.Action onReturn = null)
	{
		UpdateCurrentTotalSessionTime ();
		bool success = DaoTools.Update_CurrentUserInfo (EnumProfileSave.TRAINING);
		if (CurrentUserInfo.Profile != null && success && IsOnline (CurrentUserInfo.Profile))
			yield return new UpSync ().SendProfileProgress (CurrentUserInfo.Profile.id, null, EnumProfileSave.TRAINING);
		if (onReturn != null)
			onReturn ();
	}

	/// <summary>
	/// GAME mode saves the profile row and the defeated-enemy rows, then uploads the same section.
	/// </summary>
	public static IEnumerator OnGameEnded_Sync (System.Action onReturn = null)
	{
		UpdateCurrentTotalSessionTime ();
		DaoTools.Update_CurrentUserInfo (EnumProfileSave.GAME);
		if (CurrentUserInfo.Profile != null && (IsOnline (CurrentUserInfo.Profile) || ProjectValues.IsIxmelioApkMode)) {
			var upsync = new UpSync ();
			yield return upsync.SendProfileProgress (CurrentUserInfo.Profile.id, null, EnumProfileSave.GAME);
		}
		if (onReturn != null)
			onReturn ();
	}

	/// <summary>
	/// PROFILE mode writes the profile row, with cards serialized into it by Update_ProfileClass,
	/// and uploads that section.
	/// </summary>
	public static IEnumerator OnDeckEdited_Sync (System.Action onReturn = null)
	{
		UpdateCurrentTotalSessionTime ();
		DaoTools.Update_CurrentUserInfo (EnumProfileSave.PROFILE);
		if (CurrentUserInfo.Profile != null && (IsOnline (CurrentUserInfo.Profile) || ProjectValues.IsIxmelioApkMode)) {
			var upsync = new UpSync ();
			yield return upsync.SendProfileProgress (CurrentUserInfo.Profile.id, null, EnumProfileSave.PROFILE);
		}
		if (onReturn != null)
			onReturn ();
	}

	/// <summary>
	/// Guarded against a missing user because a pause can happen before login. It saves locally
	/// only and never uploads.
	/// </summary>
	public static void OnAplicationPaused_Sync ()
	{
		if (CurrentUserInfo != null && CurrentUserInfo.Profile != null) {
			UpdateCurrentTotalSessionTime ();
			DaoTools.Update_CurrentUserInfo (EnumProfileSave.ALL);
		}
	}

	/// <summary>
	/// Local profile-row save only; no upload.
	/// </summary>
	public static void OnHasFirstTraining_Sync ()
	{
		DaoTools.Update_CurrentUserInfo (EnumProfileSave.PROFILE);
	}

	public static void OnClassroomAttach_Sync ()
	{
		DaoTools.Update_CurrentUserInfo (EnumProfileSave.PROFILE);
	}

	/// <summary>
	/// Builds an offline guest profile in memory only, with id -1; nothing is written to the
	/// database here. The id picked by CreateDefaultProfile is overwritten.
	/// </summary>
	public static DRAVIVIA.ProfileClass CreateGuestUser ()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log (typeof(ComSessionValues).Name + ": Creando perfil de invitado...");
		Profile_BE guest = CreateDefaultProfile (false, "Matemago", "Invitado", "Invitado", "M", EnumProfileMode.OFFLINE);
		guest.id = -1;
		return CreateDefaultProfileClass (guest);
	}

	/// <summary>
	/// Creates one library entry per card row in the database, with both counters set to the same
	/// starting count. Only the ids listed in the switch start above zero. Example: id 35 gets 2
	/// unlocked and 2 in the deck, and id 1 gets 0.
	/// </summary>
	public static List<Cards_unblocked_x_profile_BE> GenerateDefaultCardLibrary (int idProfile)
	{
		List<Card_BE> cards = new DaoCard ().dbo_Select_All ();
		var library = new List<Cards_unblocked_x_profile_BE> ();
		for (int i = 0; i < cards.Count; i++) {
			var card = new Cards_unblocked_x_profile_BE () {
				id_card = cards [i].id,
				id_profile = idProfile
			};
			int count;
			switch (card.id_card) {
			case 32:
			case 33:
			case 34:
				count = 1;
				break;
			case 35:
			case 38:
				count = 2;
				break;
			case 36:
				count = 3;
				break;
			default:
				count = 0;
				break;
			}
			card.counter_unblocks = card.counter_deck = count;
			library.Add (card);
		}
		return library;
	}

	/// <summary>
	/// A list whose count is not 60 is rebuilt as ids 1 to 60 in order. Existing entries are reused
	/// by id, and missing ones are created with zero counters stamped now. Entries with other ids
	/// are dropped. A list of exactly 60 is left as is, without checking its ids.
	/// </summary>
	public static void CheckCardLibraryConsistencyAndFix (List<ZALDARO.Cards_unblocked_x_profile_BE> cardCollection)
	{
		if (cardCollection.Count != 60) {
			if (ProjectValues.AllowDebugging)
				Debug.LogWarning ("Incomplete Library. Converting...");
			// The profile id comes from the first entry, so this path needs at least one card; an
			// empty list throws.
			int profileId = cardCollection [0].Id_profile;
			var fixedCollection = new List<ZALDARO.Cards_unblocked_x_profile_BE> ();
			for (int i = 0; i < 60; i++) {
				int id_card = i + 1;
				var card = cardCollection.Find (x => x.Id_card == id_card);
				if (card == null) {
					card = new ZALDARO.Cards_unblocked_x_profile_BE () {
						Id_card = i + 1,
						Id_profile = profileId
					};
					card.Created = card.Modified = SessionTracker.StaticInstance.SyncPlusAppTime;
					card.Counter_deck = 0;
					card.Counter_unblocks = 0;
				}
				fixedCollection.Add (card);
			}
			// The list is refilled in place, so every holder of this reference sees the fixed
			// library.
			cardCollection.Clear ();
			cardCollection.AddRange (fixedCollection);
		}
	}

	/// <summary>
	/// Same rebuild for the other card type, except that new entries get no profile id or
	/// timestamps. An empty list becomes 60 zeroed cards.
	/// </summary>
	public static void CheckCardLibraryConsistencyAndFix (List<Cards_unblocked_x_profile_BE> cardCollection)
	{
		if (cardCollection.Count != 60) {
			var fixedCollection = new List<Cards_unblocked_x_profile_BE> ();
			for (int i = 0; i < 60; i++) {
				int cardId = i + 1;
				var card = cardCollection.Find (x => x.id_card == cardId);
				if (card == null) {
					card = new Cards_unblocked_x_profile_BE () {
						id_card = cardId,
						counter_deck = 0,
						counter_unblocks = 0
					};
				}
				fixedCollection.Add (card);
			}
			cardCollection.Clear ();
			cardCollection.AddRange (fixedCollection);
		}
	}

	/// <summary>
	/// Starts at index 1, so GameConstants.Enemies[0] gets no entry. Example: with 10 enemies it
	/// returns 9 zeroed entries. Only created is set.
	/// </summary>
	public static List<Enemies_defeated_BE> GenerateDefaultEnemyList (int idProfile)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "Creando lista de enemigos por defecto...");
		var enemies = new List<Enemies_defeated_BE> ();
		for (int i = 1; i < GameConstants.Enemies.Length; i++) {
			enemies.Add (new Enemies_defeated_BE () {
				id_enemy = GameConstants.Enemies [i].Id,
				id_profile = idProfile,
				counter_defeats = 0,
				created = SessionTracker.StaticInstance.SyncPlusAppTime
			});
		}
		return enemies;
	}

	/// <summary>
	/// Returns one entry per enemy from index 1 on, in GameConstants.Enemies order. Stored entries
	/// are reused by id and missing ones are added with zero defeats. Entries whose id is not in
	/// that table are dropped.
	/// </summary>
	public static List<Enemies_defeated_BE> GetCompletedSortedEnemyList (int idProfile, List<Enemies_defeated_BE> origList)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "Obteniendo lista de enemigos completa desde parcial...");
		var enemies = new List<Enemies_defeated_BE> ();
		for (int i = 1; i < GameConstants.Enemies.Length; i++) {
			int enemyId = GameConstants.Enemies [i].Id;
			var enemy = origList.Find (x => x.id_enemy == enemyId);
			if (enemy == null) {
				enemy = new Enemies_defeated_BE () {
					id_enemy = enemyId,
					id_profile = idProfile,
					counter_defeats = 0,
					created = SessionTracker.StaticInstance.SyncPlusAppTime
				};
			}
			enemies.Add (enemy);
		}
		return enemies;
	}

	public static bool ClearAllProfilesFromDB ()
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "Eliminando todos los perfiles e información relacionada...");
		return new DaoProfile ().dbo_Delete_ProfileAndRelatedData_All ();
	}

	public static void SetIsAnimationPlayed (bool value)
	{
		IsLogoAnimationPlayed = value;
		if (ProjectValues.AllowDebugging)
			Debug.Log ("Estableciendo SetIsAnimationPlayed: " + value);
	}

	/// <summary>
	/// Returns true when the in-memory Assigments has no row with this id. That list is cleared
	/// after each successful save, so only unsaved rows are considered.
	/// </summary>
	public static bool EvaluateIfCompleted (int assignmentId)
	{
		return !CurrentUserInfo.Assigments.Exists (x => x.id_assignment == assignmentId);
	}

	public static void SetEntryIxmelioRequestId (int id)
	{
		EntryIxmelioRequestId = id;
	}

	/// <summary>
	/// Rounds to the nearest whole unit; any unit other than MINUTES or HOURS returns rounded
	/// seconds. Example: 5400 s is 90 minutes, and 1.5 hours rounds to 2.
	/// </summary>
	public static int ConvertTime (float seconds, TimeUnits enumAproxTime)
	{
		switch (enumAproxTime) {
		case TimeUnits.MINUTES:
			return Mathf.RoundToInt (seconds / 60f);
		case TimeUnits.HOURS:
			return Mathf.RoundToInt (seconds / 3600f);
		default:
			return Mathf.RoundToInt (seconds);
		}
	}

	/// <summary>
	/// A profile counts as online when is_local is 0. CreateDefaultProfile fills is_local from the
	/// EnumProfileMode value.
	/// </summary>
	private static bool IsOnline (Profile_BE profile)
	{
		return profile.is_local == 0;
	}

	public static Profile_BE CreateDefaultProfile (bool autoId, string name, string lastName, string nickname, string gender, EnumProfileMode mode)
	{
		// Only the first character of the last name is kept, so an empty lastName throws
		// IndexOutOfRangeException.
		lastName = lastName [0].ToString ();
		var daoProfile = new DaoProfile ();
		// With autoId the id is the offline-profile count plus one, otherwise 0. If that id is
		// taken, the highest id plus one is used. Example: 3 offline profiles give 4; if 4 exists
		// and the highest is 7, the id becomes 8.
		int id = autoId ? daoProfile.dbo_Count_Offline () + 1 : 0;
		if (daoProfile.dbo_Exist (id))
			id = daoProfile.dbo_Get_Lastest_Id () + 1;
		DateTime now = SessionTracker.StaticInstance.SyncPlusAppTime;
		return new Profile_BE () {
			id = id,
			global_id = 0,
			name = name,
			last_name = lastName,
			nickname = nickname,
			password = string.Empty,
			gender = gender,
			grade = AppConstants.Profile.GRADES_RANGES [0].Key,
			gold = 0,
			created = now,
			modified = now,
			deleted = 0,
			is_local = (int)mode,
			total_time = 0,
			cont_sessions = 0,
			id_classroom = 0,
			cards_unblocked = string.Empty,
			deck_unblocked = 0
		};
	}

	/// <summary>
	/// The profile id must already be final, because the default card and enemy rows copy it. The
	/// assignment list starts empty.
	/// </summary>
	public static DRAVIVIA.ProfileClass CreateDefaultProfileClass (Profile_BE profile)
	{
		if (ProjectValues.AllowDebugging)
			Debug.Log (CN + "Creando default profile...");
		return new DRAVIVIA.ProfileClass () {
			Profile = profile,
			Assigments = new List<Assignment_x_profile_BE> (),
			Cards = GenerateDefaultCardLibrary (profile.id),
			Enemies = GenerateDefaultEnemyList (profile.id)
		};
	}

	/// <summary>
	/// Creates the enemy list if it is missing. It then increments the matching entry's defeats or
	/// adds a new entry with one defeat, and stamps both the entry and the profile with the same
	/// time.
	/// </summary>
	public static void AddEnemyDefeats (int idEnemy)
	{
		DateTime now = SessionTracker.StaticInstance.SyncPlusAppTime;
		if (CurrentUserInfo.Enemies == null)
			CurrentUserInfo.Enemies = new List<Enemies_defeated_BE> ();
		var enemy = CurrentUserInfo.Enemies.Find (x => idEnemy == x.id_enemy);
		if (enemy != null) {
			enemy.counter_defeats++;
			enemy.modified = now;
		} else {
			CurrentUserInfo.Enemies.Add (new Enemies_defeated_BE () {
				id_enemy = idEnemy,
				id_profile = CurrentUserInfo.Profile.id,
				counter_defeats = 1,
				created = now,
				modified = now
			});
		}
		CurrentUserInfo.Profile.modified = now;
	}

	/// <summary>
	/// Replaces the whole ProfileClass, so cards, enemies and assignments from the previous user
	/// are dropped. They are set again through the setters below.
	/// </summary>
	public static void SetCurrentUser (Profile_BE currentProfile, GameObject go = null)
	{
		CurrentUserInfo = new DRAVIVIA.ProfileClass ();
		if (ProjectValues.AllowDebugging)
			debug (go);
		CurrentUserInfo.Profile = currentProfile;
	}

	public static void SetEnemiesDefeated (List<Enemies_defeated_BE> enemiesDefetead, GameObject go)
	{
		if (ProjectValues.AllowDebugging)
			debug (go);
		CurrentUserInfo.Enemies = enemiesDefetead;
	}

	public static void SetCardsUnblockedForProfile (List<Cards_unblocked_x_profile_BE> cardLibrary, GameObject go = null)
	{
		if (ProjectValues.AllowDebugging)
			debug (go);
		CurrentUserInfo.Cards = cardLibrary;
	}

	/// <summary>
	/// Logs the active scene and, when given, the calling object's name.
	/// </summary>
	private static void debug (GameObject go = null)
	{
		string message = "***CommandInitBDValues_from::: " + SceneManager.GetActiveScene ().name;
		if (go != null)
			message = message + "___gameObject::: " + go.name;
		Debug.Log (message);
	}

	#endregion

	/// Comienzo de métodos de uso de Contests 
	/// No deben usarse si el juego está en el contexto de Contests!
	#region ComContestValues

	public abstract class ComContestValues : ContestValues
	{
		/// <summary>
		/// CheckCurrentContestInfoExist creates CurrentContestInfo if it is missing, so these
		/// setters work before any contest was loaded.
		/// </summary>
		public static void SetCurrentContest (Contest_BE contest)
		{
			CheckCurrentContestInfoExist ();
			CurrentContestInfo.ContestProfile = new Contest_x_profile_BE (contest);
		}

		public static void SetCurrentContest (Contest_x_profile_BE contest_x_profile)
		{
			CheckCurrentContestInfoExist ();
			CurrentContestInfo.ContestProfile = contest_x_profile;
		}

		public static void SetCurrentContestFromDB (int profileId, int contestId)
		{
			CheckCurrentContestInfoExist ();
			CurrentContestInfo.ContestProfile = new DaoContest_x_profile ().dbo_Find_ByProfileAndContestId (profileId, contestId);
		}

		public static void SetUpcomingContests (List<Contest_BE> contests)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "SetUpcomingContests = " + contests);
			CheckCurrentContestInfoExist ();
			UpcomingContests = contests;
		}

		public static void SetFinishedContests (List<Contest_x_profile_BE> contests)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "SetFinishedContests = " + contests);
			CheckCurrentContestInfoExist ();
			FinishedContests = contests;
		}

		private static void CheckCurrentContestInfoExist ()
		{
			if (CurrentContestInfo == null)
				CurrentContestInfo = new ContestClass ();
		}

		/// <summary>
		/// Partial values go to the ContestValues statics, not into CurrentContestInfo; the call
		/// only makes sure the contest object exists.
		/// </summary>
		public static void SetContestPartialPointsScore (int partialPoints, float partialScore, float bonusScore)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "SetContestPointsScore()");
			CheckCurrentContestInfoExist ();
			CurrentPartialPoints = partialPoints;
			CurrentPartialScore = partialScore;
			CurrentBonusScore = bonusScore;
		}

		/// <summary>
		/// Writes the point total as text into the game row looked up by name and saves it. It then
		/// mirrors the totals in CurrentContestInfo, which must already exist because it is not
		/// created here.
		/// </summary>
		public static void SetMPContestAdventure (int TotalPoints,float TotalScore)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "SetContestAdventureEnemyAndPoints()");

			DaoGame daogame = new DaoGame ();
			Game_BE game_X = daogame.dbo_Select_ByName ("X");
			game_X.value = "" + TotalPoints;
			daogame.dbo_Update (game_X);

			CurrentContestInfo.AccumulatedMagicPoints = TotalPoints;
			CurrentContestInfo.TotalScore = TotalScore;
		}


		/// <summary>
		/// Needs ContestProfile to be set; the values overwrite those received when the contest was
		/// loaded.
		/// </summary>
		public static void SetContestTotalPointsScore (int totalPoints, float totalScore)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "SetContestPartialPointsScore");
			CurrentContestInfo.ContestProfile.score = totalScore;
			CurrentContestInfo.ContestProfile.Profile_AccumulatedMagicPoints = totalPoints;
		}

		/// <summary>
		/// On a successful download each contest is stamped with the current profile id. All of
		/// this profile's stored rows are then deleted and the new list is inserted, and the insert
		/// runs only if the delete succeeded. On failure the database is untouched. onReturn gets
		/// the error either way.
		/// </summary>
		public static IEnumerator UpdateCurrentFinishedContest (System.Action<EnumErrorTypes> onReturn)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "Actualizando la información de concursos finalizados...");
			List<Contest_x_profile_BE> contests = null;
			var sync = new ContestSync ();
			yield return sync.GetFinishedContestForCurrent (x => {
				contests = x;
			});
			
			if (sync.IsLastProcessOK) {
				contests.ForEach (delegate(Contest_x_profile_BE item) {
					item.id_profile = CurrentUserInfo.Profile.id;
				});

				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...conexión exitosa, almacenando información en BD...");
				
				var daoContest_x_profile = new DaoContest_x_profile ();
				if (daoContest_x_profile.dbo_Delete_ByProfileId (CurrentUserInfo.Profile.id))
					if (daoContest_x_profile.dbo_Insert (contests))
						if (ProjectValues.AllowDebugging)
							Debug.Log (CN + "...información almacenada exitosamente.");
			} else {
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...error de conexión, BD no modificada...");
			}
			if (onReturn != null)
				onReturn (sync.LastProcessError);
		}

		public static List<Contest_x_profile_BE> GetLocalFinishedContests ()
		{
			return new DaoContest_x_profile ().dbo_Select_ByProfileId (CurrentUserInfo.Profile.id);
		}

		/// <summary>
		/// On success this stores the contests and switches scene; on failure it only reports the
		/// error, and only if onError was given.
		/// </summary>
		public static IEnumerator LoadUpcomingContests (System.Action<EnumErrorTypes> onError = null)
		{
			List<Contest_BE> contests = null;
			var sync = new ContestSync ();

			yield return sync.GetUpcomingContestForCurrent (x => {
				contests = x;
			});
			if (sync.IsLastProcessOK) {
				ComContestValues.SetUpcomingContests (contests);
				ComSceneSwitch.GoContestUpcomingScene ();
			} else {
				if (onError != null)
					onError (sync.LastProcessError);
			}
		}

		/// <summary>
		/// Stored results are shown even without a connection. The modal must be dismissed before
		/// the local rows are read and the scene changes.
		/// </summary>
		public static IEnumerator LoadFinishedContests ()
		{
			EnumErrorTypes error = EnumErrorTypes.NO_ERROR;

			yield return UpdateCurrentFinishedContest (err => {
				error = err;
			});
			if (!error.IsOk ()) {
				yield return PopupContestMessage.ShowMessageModal ("¡No hay conexión!\nSolo se mostrarán los últimos resultados guardados", "Aceptar");
			}
			List<Contest_x_profile_BE> contests = ComContestValues.GetLocalFinishedContests ();

			ComContestValues.SetFinishedContests (contests);
			ComSceneSwitch.GoContestFinishedScene ();
		}

		/// <summary>
		/// Requires CurrentContestInfo; without it the coroutine ends and onReturn is never called.
		/// Each stage runs only if the previous one left NO_ERROR: package list, download, load
		/// from the database, then server progress.
		/// </summary>
		public static IEnumerator LoadCurrentContest (System.Action<EnumErrorTypes> onReturn)
		{
			if (CurrentContestInfo == null) {
				if (ProjectValues.AllowDebugging)
					Debug.LogError (CN + "StartCurrentContest - No hay información de concurso.");
				yield break;
			}
			// A missing end date is set to the start plus two hours; for example, a 9:00 start
			// ends at 11:00.
			if (CurrentContestInfo.ContestProfile.end_date == DateTime.MinValue) {
				if (ProjectValues.AllowDebugging)
					Debug.LogError (CN + "El concurso actual no tiene fecha de finalización, se creará una por defecto.");
				CurrentContestInfo.ContestProfile.end_date = CurrentContestInfo.ContestProfile.start_date.AddHours (2);
			}

			// Removes assignments with allow mode 2, the same value DonwloadAssigmentsContest
			// writes into allowed_for_all, plus orphaned rows, so only this contest's packages
			// remain.
			new DaoAssignment ().dbo_Delete_AllRelated_ByAllowMode (2);
			new DaoAssignment ().dbo_Delete_AllRelatedOrphans ();
			EnumErrorTypes error = EnumErrorTypes.NO_ERROR;
			var assignmentList = new List<int> ();
			PopupProgress.ShowMessage ("Descargando...", BasePopup.DialogResult.None);
			PopupProgress.StaticInstance.AnimateProgress = true;
			PopupProgress.StaticInstance.Progress = 0;
			yield return LoadPackagesFromServer (CurrentContestInfo.ContestProfile.id_contest, (p, e) => {
				assignmentList = p;
				error = e;
			});
			if (error == EnumErrorTypes.NO_ERROR)
				yield return DonwloadAssigmentsContest (assignmentList, 
					(f) => {
						PopupProgress.StaticInstance.Progress += f;
					}, e => {
						error = e;
					});
			if (error == EnumErrorTypes.NO_ERROR) {
				LoadContestAssignments ();
				yield return LoadProgressFromServer (x => {
					error = x;
				});
				if (error == EnumErrorTypes.NO_ERROR)
					PopupProgress.StaticInstance.Close ();
			}
			// After any failure the contest status is checked; if it has ended or is processing,
			// the error becomes PROCESS_CANCELED and the time-up message is shown.
			if (!error.IsOk ()) {
				EnumContestStatus status = EnumContestStatus.NOT_STARTED;
				// If the status request fails, the status stays NOT_STARTED and the error is
				// returned unchanged.
				yield return new ContestSync ().GetContestStatus (CurrentContestInfo.ContestProfile.id_contest, c => status = (EnumContestStatus)c);
				if ((status == EnumContestStatus.ENDED) || (status == EnumContestStatus.PROCESSING)) {
					error = EnumErrorTypes.PROCESS_CANCELED;
					PopupProgress.StaticInstance.Close ();
					yield return PopupContestMessage.ShowMessageModal ("¡Se acabó el tiempo!", "Finalizar");
				}
			} else {
				// Start events are logged only when every stage succeeded.
				ZalnoRexs.Contest.LogContestStart ();
				ZalnoRexs.Contest.LogAsgmStart ();
			}
			if (onReturn != null)
				onReturn (error);
		}

		/// <summary>
		/// If the callback never runs, an empty list is returned along with the sync's error.
		/// </summary>
		private static IEnumerator LoadPackagesFromServer (int contestId, System.Action<List<int>, EnumErrorTypes> onReturn)
		{
			List<int> packagesToDownload = new List<int> ();
			var sync = new ContestSync ();
			yield return sync.GetContestPackages (contestId, p => {
				packagesToDownload = p;
			});
			if (onReturn != null)
				onReturn (packagesToDownload, sync.LastProcessError);
		}

		/// <summary>
		/// Each package that downloads adds 1/Count to the progress; for example, 4 packages add
		/// 0.25 each and reach 1.0. The loop stops at the first failure, and error holds the
		/// failing step's error.
		/// </summary>
		private static IEnumerator DonwloadAssigmentsContest (List<int> assignmentList, System.Action<float> onProgress, System.Action<EnumErrorTypes> onReturn)
		{
			float sumCoef = 1.00f / assignmentList.Count ();
			var downSync = new DownSync ();
			var contestSync = new ContestSync ();
			var error = EnumErrorTypes.NO_ERROR;
			foreach (int aItem in assignmentList) {
				var asgmC = new AssignmentClass ();
				List<Tuple<ImgResType, string>> downFiles = new List<Tuple<ImgResType, string>> ();
				yield return contestSync.GetPackage (aItem, (a, d) => {
					asgmC = a;
					downFiles = d;
				});
				error = contestSync.LastProcessError;
				if (contestSync.IsLastProcessOK) {
					yield return downSync.DownloadFiles (downFiles);
					error = downSync.LastProcessError;
					if (downSync.IsLastProcessOK) {
						asgmC.Assignment.allowed_for_all = 2;
						// Assignment, exercise and alternative ids are moved up by
						// CONTEST_ASSIGMENT_OFFSET to keep contest rows in their own id range.
						// Child foreign keys are copied from the already-shifted parents.
						// FinishCurrentAssignment subtracts the offset again before reporting.
						asgmC.Assignment.id += CONTEST_ASSIGMENT_OFFSET;
						asgmC.exercises.ForEach (x => {
							x.exerciseBE.id += CONTEST_ASSIGMENT_OFFSET;
							x.exerciseBE.id_assignment = asgmC.Assignment.id;
							x.alternatives.ForEach (alternative => {
								alternative.id += CONTEST_ASSIGMENT_OFFSET;
								alternative.id_exercise = x.exerciseBE.id;
							});
						});
						// Stored only after its files downloaded, so a package without its images
						// is not saved.
						ClassroomDownloadManager.UpdateOrInsertAssignmentClass (asgmC);
						onProgress (sumCoef);
					} else
						break;
				} else
					break;
			}
			if (onReturn != null)
				onReturn (error);
		}

		/// <summary>
		/// Must run after LoadContestAssignments has filled RemainingAssignments. Each package the
		/// server reports is matched by its id plus the offset and moved from remaining to
		/// completed. Its shifted id is added to CompletedAssigmentsIds only when V2 is true.
		/// </summary>
		private static IEnumerator LoadProgressFromServer (Action<EnumErrorTypes> onReturn)
		{
			DRAVIVIA.Contest_x_profile_BE contest = null;
			List<Tuple<int, bool>> packages = null;
			var sync = new ContestSync ();
			int contestId = CurrentContestInfo.ContestProfile.id_contest;
			yield return sync.GetContestProgress (contestId, (c, p) => {
				contest = c;
				packages = p;
			});

			if (sync.IsLastProcessOK) {
				CurrentContestInfo.TotalScore = contest.score;
				CurrentContestInfo.AccumulatedMagicPoints = contest.Profile_AccumulatedMagicPoints;
				CurrentContestInfo.LastEnemyDefeated = contest.last_enemy_defeated;
				// The id list is emptied or created, so ids from an earlier contest do not carry
				// over.
				if (CompletedAssigmentsIds != null) {
					CompletedAssigmentsIds.Clear ();
				} else {
					CompletedAssigmentsIds = new List<int> ();
				}

				foreach (var item in packages) {
					var pckgIdx = RemainingAssignments.FindIndex (x => x.id == (item.V1 + CONTEST_ASSIGMENT_OFFSET));
					var pckg = RemainingAssignments [pckgIdx];
					RemainingAssignments.RemoveAt (pckgIdx);
					CompleatedAssignments.Add (pckg);
					if (item.V2) {
						CompletedAssigmentsIds.Add (item.V1 + CONTEST_ASSIGMENT_OFFSET);
					}
				}
			}
			if (onReturn != null)
				onReturn (sync.LastProcessError);
		}

		/// <summary>
		/// Remaining assignments are the stored contest ones sorted by id_subject. List.Sort is not
		/// stable, so equal subjects may come in any order. FinishCurrentAssignment always takes
		/// the first remaining one, so this order is the play order.
		/// </summary>
		private static void LoadContestAssignments ()
		{
			CompleatedAssignments = new List<Assignment_BE> ();
			RemainingAssignments = new DaoAssignment ().dbo_Select_ByAllowMode (2);
            RemainingAssignments.Sort(delegate(Assignment_BE first, Assignment_BE second) {
                return first.id_subject.CompareTo(second.id_subject); 
            });

		}

		/// <summary>
		/// Sets the subject and assignment, then loads their exercises. With no exercises it shows
		/// a popup and stops without calling onReturn; otherwise onReturn is handed to the image
		/// loader.
		/// </summary>
		public static IEnumerator StartAssignment (Assignment_BE assignment, System.Action onReturn)
		{
			ComTrainingValues.SetCurrentSubject (TrainingValues.Subjects.Find (x => x.id == assignment.id_subject));
			ComTrainingValues.SetCurrentAssignment (assignment);
			var extList = new DaoExercise ().dbo_Select_ByAssignmentId (assignment.id);
			if (extList.Count == 0) {

				if (ProjectValues.AllowDebugging)
					Debug.Log ("AssignmentMenuManager: No se encontraron ejercicios asignados a esta tarea. Abortar carga.");
				PopupMessage.ShowMessage ("Lo sentimos\nno hay ejercicios\nen este tomo", BasePopup.DialogResult.Agree);
				yield break;
			}
			List<ExerciseClass> exerciseList = ExerciseClass.FromExercises (extList);
			ComTrainingValues.InitializeCurrentAssignment ();
			ComTrainingValues.SetListExercises (exerciseList);
			ImageImporter.AddAllImagesToImportQueue (TrainingValues.Exercises);
			ImageImporter.WaitAllImageLoadCoroutine (ComTrainingValues.GetCurrentExercise (), onReturn);
		}

		/// <summary>
		/// Reports the current assignment with the offset removed, so the server sees its own ids;
		/// an assignment at offset plus 12 is sent as 12. On failure nothing changes locally, so
		/// the same log can be sent again.
		/// </summary>
		public static IEnumerator FinishCurrentAssignment (System.Action<EnumErrorTypes> OnReturn)
		{
			var responce = new ResultResponce ();
			var sync = new ContestSync ();
			int contestId = CurrentContestInfo.ContestProfile.id_contest;
			int assignmentId = TrainingValues.CurrentAssignment.id - CONTEST_ASSIGMENT_OFFSET;
			var exercises = TrainingValues.CurrentExercisesLog.ConvertAll (x => new Exercise_x_profile_BE () {
				id_exercise = x.id_exercise - CONTEST_ASSIGMENT_OFFSET,
				status = x.status,
				timeSpent = x.timeSpent
			});
			var exercisesStatus = DRAVIVIA.ProfileClass.SerializeExercises (exercises);
			yield return sync.SendPackageResult (contestId, assignmentId, exercisesStatus, r => responce = r);
			if (sync.IsLastProcessOK) {
				SetContestPartialPointsScore (responce.PackagePoints, responce.PackageScore, responce.PackageBonusScore);
				SetContestTotalPointsScore (responce.TotalPoints, responce.TotalScore);
				// TrueForAll is true for an empty list, so Any() keeps an assignment with no
				// logged exercises from counting as fully correct.
				if (TrainingValues.CurrentExercisesLog.TrueForAll (x => x.status == EnumExerciseStatus.Correct) && TrainingValues.CurrentExercisesLog.Any ()) {
					CompletedAssigmentsIds.Add (TrainingValues.CurrentAssignment.id);
				}
				TrainingValues.CurrentExercisesLog.Clear ();
				// Moves the first remaining assignment to completed, so the finished assignment
				// must be the one at the head of RemainingAssignments.
				CompleatedAssignments.Add (SessionValues.ContestValues.RemainingAssignments.First ());
				SessionValues.ContestValues.RemainingAssignments.RemoveAt (0);
			} 

			
			if (OnReturn != null)
				OnReturn (sync.LastProcessError);
		}

		/// <summary>
		/// The analytics events are logged before the null check, so they are sent even when no
		/// contest is loaded.
		/// </summary>
		public static void StartContestAdventure ()
		{
			ZalnoRexs.Contest.LogAsgmEnd ();
			ZalnoRexs.Contest.LogGameStart ();

			if (CurrentContestInfo == null) {
				if (ProjectValues.AllowDebugging)
					Debug.LogError (CN + "No se encontró información del concurso.");
				return;
			}

			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "Iniciando información de la aventura.");
			CurrentContestInfo.ContestAdventure = new ContestAdventureClass ();
			CommandInitGameValues.SetContestMode (true);
		}

		/// <summary>
		/// On a win the next enemy index is sent, otherwise the current one. The local counter
		/// advances only after the server accepts. Example: LastEnemyDefeated 3 and a win sends 4,
		/// then the counter becomes 4.
		/// </summary>
		public static IEnumerator FinishCurrentEnemy (bool playerWin, int remainingPoints, int attemptsCount, System.Action<EnumErrorTypes> onReturn)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "FinishCurrentEnemy");
			EnumErrorTypes error = EnumErrorTypes.NO_ERROR;
			var responce = new ResultResponce ();
			var sync = new ContestSync ();
			yield return sync.SendEnemyResult (CurrentContestInfo.ContestProfile.id_contest, playerWin ? CurrentContestInfo.LastEnemyDefeated + 1 : CurrentContestInfo.LastEnemyDefeated, attemptsCount, remainingPoints, r =>
				responce = r
			);
			error = sync.LastProcessError;
			if (sync.IsLastProcessOK) {
				if (playerWin)
					CurrentContestInfo.LastEnemyDefeated++;
				SetMPContestAdventure (responce.TotalPoints, responce.TotalScore);

			}

			if (onReturn != null)
				onReturn (error);
		}


		public static IEnumerator EndCurrentContest (System.Action onSendDone = null)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "EndCurrentContest");

			if (CurrentContestInfo == null) {
				if (ProjectValues.AllowDebugging)
					Debug.LogError (CN + "EndCurrentContest - No hay información de concurso.");
				yield break;
			}
            // Deletes the saved attempt counters, keyed by contest id and enemy value, for enemies
            // from index 2 on, then saves PlayerPrefs once.
            for (int i = 2; i < GameConstants.Enemies.Length; i++)
            {
                string key = CurrentContestInfo.ContestProfile.id_contest + "_attempts_" + GameConstants.Enemies[i].EnemyValue.ToString();
                if (PlayerPrefs.HasKey(key))
                    PlayerPrefs.DeleteKey(key);
            }
            PlayerPrefs.Save();

            // Reached only when contest info exists; the early exit above skips onSendDone.
            if (onSendDone != null)
                onSendDone();
		}

       

        public static IEnumerator EndCurrentContestByEnemyDefeat (System.Action onSendDone = null)
		{
			ZalnoRexs.Contest.LogGameEndByEnemyDefeat ();
			// Contest mode is switched off before the shared cleanup runs.
			CommandInitGameValues.SetContestMode (false);
			yield return ComSessionValues.ComContestValues.EndCurrentContest (onSendDone);
		}

		public static IEnumerator EndCurrentContestByTimeEnded (System.Action onSendDone = null)
		{
			ZalnoRexs.Contest.LogGameEndByTimeEnded ();
			CommandInitGameValues.SetContestMode (false);
			yield return ComSessionValues.ComContestValues.EndCurrentContest (onSendDone);
		}

		/// <summary>
		/// The token is replaced only when the request succeeded. A successful request with no
		/// profile sets it to null, and a failed one keeps the old token.
		/// </summary>
		public static IEnumerator UpdateCurrentProfileToken (Action<EnumErrorTypes> onReturn = null)
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "Actualizando token del perfil actual.");
			DRAVIVIA.ProfileClass wsProfile = null;
			var wsh = new ProfileSync ();
			EnumErrorTypes error = EnumErrorTypes.NO_ERROR;
			yield return wsh.GetProfileById (CurrentUserInfo.Profile.id.ToString ("D8"),
				r => wsProfile = r);
			error = wsh.LastProcessError;
			if (wsh.IsLastProcessOK)
				CurrentUserInfo.ProfileToken = wsProfile != null ? wsProfile.ProfileToken : null;

			if (onReturn != null)
				onReturn (wsh.LastProcessError);
		}

		public abstract class Test
		{
			/// <summary>
			/// Sends one enemy result with fixed arguments and logs the response; it changes no
			/// session state.
			/// </summary>
			public static IEnumerator StartAdventure ()
			{
				var responce = new ResultResponce ();
				var sync = new ContestSync ();
				yield return sync.SendEnemyResult (76, 2, 2, 2, r => responce = r);
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + responce.ToString () + " Enviando enemigos");
			}
		}
	}

	#endregion

	/// Comienzo de métodos de uso de Loaders
	#region Loaders

	public abstract class Loaders
	{
		#region Classroom
		public static IEnumerator InitiateCurrentuserClassroom()
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "Iniciando salón de usuario...");
			// A classroom id of 0 means no classroom, so the default is set and attached, which
			// saves the profile; any other id is fetched.
			if (CurrentUserInfo.Profile.id_classroom == 0) {
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...el perfil no tiene salon, se utiliza uno por defecto.");
				ClearCurrentClassroom();
			} else {
				yield return UpdateCurrentClassroomValues();
			}
		}

		/// <summary>
		/// With a server reply, a closed classroom is cleared after a message; an open one is
		/// upserted locally and becomes current even if the save failed. Unprocessable and
		/// not-found errors clear it. Other errors fall back to the database and then to a default.
		/// </summary>
		public static IEnumerator UpdateCurrentClassroomValues()
		{
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "Actualizando salón de usuario...");
			Classroom_BE classroom = null;
			var sync = new ClassroomSync ();
			yield return sync.GetClassroom (
				CurrentUserInfo.Profile.id,
				CurrentUserInfo.Profile.id_classroom,
				(x) => classroom = x
			);
			if (sync.IsLastProcessOK && classroom != null) {
				if (classroom.IsClosed) {
					yield return PopupMessage.ShowMessageModal ("¡Oh no, el salón en el que estabas ha sido eliminado!", BasePopup.DialogResult.Agree);
					ClearCurrentClassroom ();
				} else {
					bool dbsucsess;
					// Database exceptions are counted as a failed save rather than stopping the
					// coroutine.
					try{
						dbsucsess = new DaoClassroom().dbo_UpdateOrInsert(classroom);
					}catch{
						dbsucsess = false;
					}
					if (!dbsucsess) {
						yield return PopupMessage.ShowMessageModal("¡Oh, no! ¡No se pudo guardar los datos!", BasePopup.DialogResult.Agree);
					}
					else if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...salon obtenido desde WS y guardado correctamente.");
					ComSessionValues.ComClassroomValues.SetCurrentClassroom (classroom);
				}
			} else if (sync.LastProcessError == EnumErrorTypes.ERROR_UNPROCESSABLE) {
				yield return PopupMessage.ShowMessageModal ("¡Oh no, el salón en el que estabas ha sido eliminado!", BasePopup.DialogResult.Agree);
				ClearCurrentClassroom ();
			} else if (sync.LastProcessError == EnumErrorTypes.ERROR_WS_CLASSROOM_NOTFOUND) {
				yield return PopupMessage.ShowMessageModal ("Ya no estás asociado a un salón", BasePopup.DialogResult.Agree);
				ClearCurrentClassroom ();
			} else {
				if (ProjectValues.AllowDebugging)
					Debug.Log (CN + "...error al descargar salón, no se ha actualizado, buscando en BD...");
				bool success = true;
				try{
					classroom = new DaoClassroom().dbo_Select(CurrentUserInfo.Profile.id_classroom);
				}catch{
					success = false;
					classroom = null;
				}
				if (success) {
					if (classroom != null && ProjectValues.AllowDebugging)
						Debug.Log (CN + "...se cargó salon desde la BD.");		
				}else{
					yield return PopupMessage.ShowMessageModal("¡Oh, no! ¡No se pudo obtener los datos!", BasePopup.DialogResult.Agree);
				}
				if (classroom == null) {
					yield return PopupMessage.ShowMessageModal ("¡Oh, no! ¡No se pudo cargar los datos! se usarán los valores por defecto", BasePopup.DialogResult.Agree);
					// The default keeps the profile's classroom id, so the profile stays linked to
					// it until a later update succeeds.
					classroom = GetDefaultClassroom (CurrentUserInfo.Profile.id_classroom);
				}
				ComSessionValues.ComClassroomValues.SetCurrentClassroom (classroom);
			}
		}

		/// <summary>
		/// Sets a default classroom with id 0 as current. With attach, the profile's id_classroom
		/// also becomes 0 and is saved; without it, only the in-memory classroom changes.
		/// </summary>
		public static void ClearCurrentClassroom (bool attach = true)
		{
			var defaultClassroom = GetDefaultClassroom ();
			ComSessionValues.ComClassroomValues.SetCurrentClassroom (defaultClassroom);

			if (attach)
				ComSessionValues.AttachClassroomToCurrent (defaultClassroom);
		}



		public static Classroom_BE GetDefaultClassroom (int classroomId = 0)
		{
			return new Classroom_BE () {
				id = classroomId
			};
		}

		public static void LoadCurrentUserClassroomAssignments ()
		{
			CurrentUserInfo.ClassroomAssignments = new DaoAssignment_x_classroom ().dbo_Select_ByClassroomId (CurrentUserInfo.Profile.id_classroom);
		}

		#endregion

	}

	#endregion

	/// Comienzo de métodos de uso de ComClassroomValues 
	#region ComClassroomValues

	public abstract class ComClassroomValues : ClassroomValues
	{
		public static void SetAssignmentsToDownload (List<ClassroomSync.AssignmentInfo> assignments,
		                                            List<ClassroomSync.AssignmentInfo> fullAssignmentDownloadList)
		{
			AssignmentsToDonwload = assignments;
			FullAssignmentDownloadList = fullAssignmentDownloadList;
		}

		public static void SetCurrentClassroom (Classroom_BE value)
		{
			CurrentClassroomBE = value;
			if (ProjectValues.AllowDebugging)
				Debug.Log ("CurrentClassroomBE establecido: " + value);
		}

		/// <summary>
		/// Inserts one link per id into CurrentClassroomBE, which must be set; dbo_SafeInsert is
		/// called once per id in list order.
		/// </summary>
		public static void AddAssignmentsToCurrentClassroomInDB (List<int> assigmentIds)
		{
			assigmentIds.ForEach (asmgId => {
				new DaoAssignment_x_classroom ().dbo_SafeInsert (CurrentClassroomBE.id, asmgId);
			});
		}
	}

	#endregion

	#region DaoMethods

	public static class DaoTools
	{
		public static bool Update_CurrentUserInfo (EnumProfileSave updateMode)
		{
			return Update_ProfileClass (CurrentUserInfo, updateMode);
		}

		/// <summary>
		/// The assignment list starts empty because the loaded rows are already stored. Completed
		/// ids come from every stored row, and enemies are completed and sorted to match
		/// GameConstants.Enemies.
		/// </summary>
		public static ProfileClass Select_ProfileClass_Clean (int profileId)
		{
			var profile = new DaoProfile ().dbo_Select (profileId);
			var defeatedEnemies = new DaoEnemies_defeated ().dbo_Select_ByProfileId (profileId);
			var assignments = new DaoAssignment_x_profile ().dbo_Select_ByProfileId (profileId);

			return new ProfileClass (
				profile,
				new List<Assignment_x_profile_BE>(),
				ComSessionValues.GetCompletedSortedEnemyList (profile.id, defeatedEnemies),
            ProfileClass.GetCompletedIds(assignments));
		}

		/// <summary>
		/// Toma el profile desde sql y retorna solo la información que posea fecha 
		/// posterior a la última sincronización (el ultimo login).
		/// </summary>
		/// <returns>The profile class from last sync.</returns>
		public static ProfileClass Select_ProfileClass_FromLastSync (int profileId)
		{
			// Keeps only assignments created, and enemies modified, after last_sync_date.
			// Completed ids are still built from every assignment row.
			var profile = new DaoProfile ().dbo_Select (profileId);
			var defeatedEnemies = new DaoEnemies_defeated ().dbo_Select_ByProfileId (profileId);
			var assignments = new DaoAssignment_x_profile ().dbo_Select_ByProfileId (profileId);

			return new ProfileClass (
				profile,
				assignments.FindAll (x => x.created > profile.last_sync_date),
            defeatedEnemies.FindAll(x => x.modified > profile.last_sync_date),
            ProfileClass.GetCompletedIds (assignments));
		}

		#region Daos de lógica de implementación de juego

		/// <summary>
		/// Inserta la información ingresada en la base de datos.
		/// </summary>
		/// <returns><c>true</c>, si <c>dbo_Insert</c> insertó en la base de datos, <c>false</c> Fallo la inserción en la base de datos.</returns>
		public static bool Insert_ProfileClass (ProfileClass profileClass)
		{
			//Serializa las cards
			profileClass.SerializeCards ();

			// Child rows are inserted only after the profile row went in, and only enemies with at
			// least one defeat are stored.
			var success = new DaoProfile ().dbo_Insert (profileClass.Profile);

			try 
			{
				if (success)
					success = new DaoAssignment_x_profile ().dbo_Insert (profileClass.Assigments);
				if (success)
					success = new DaoEnemies_defeated ().dbo_Insert (profileClass.Enemies.FindAll (x => x.counter_defeats > 0));
			} 
			catch (Exception e) 
			{
				// After an exception the child rows are inserted one at a time. Per-row results
				// are ignored, so success becomes true whenever no further exception occurs. The
				// profile row is not inserted again.
				if (ProjectValues.AllowDebugging)
					UnityEngine.Debug.Log ("ComSessionValues.Insert_ProfileClass()... Mensaje de Excepcion: " + e.Message);
				// Si ocurre un error, intento realizar los insert sin hacer uso de transacciones
				var dao_assignments_x_profile = new DaoAssignment_x_profile ();
				var dao_enemies_defeated = new DaoEnemies_defeated ();

				try 
				{
					foreach (var aItem in profileClass.Assigments) 
					{
						dao_assignments_x_profile.dbo_Insert (aItem);
					}
					var enemies_filtered_by_defeats = profileClass.Enemies.FindAll (x => x.counter_defeats > 0);
					foreach (var eItem in enemies_filtered_by_defeats) 
					{
						dao_enemies_defeated.dbo_Insert (eItem);
					}
					success = true;
				} 
				catch (Exception ex) 
				{
					if (ProjectValues.AllowDebugging)
						UnityEngine.Debug.Log ("ComSessionValues.Insert_ProfileClass()... Mensaje de Excepcion irrecuperable: " + ex.Message);
					success = false;
				}
			}
			return success;
		}

		/// <summary>
		/// Actualiza la información pasada por parámetro en la base de datos.
		/// </summary>
		/// <returns><c>true</c>, if <c>profileClass</c> was updated, <c>false</c> otherwise.</returns>
		public static bool Update_ProfileClass (ProfileClass profileClass, EnumProfileSave updateMode = EnumProfileSave.ALL)
		{
			// The profile row is updated in every mode. ALL and TRAINING also insert pending
			// assignments; ALL and GAME also save enemies. Each step runs only if the previous one
			// succeeded.
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "Updating current user info...");
			profileClass.SerializeCards ();

			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "...updating profile...");
			bool success = new DaoProfile ().dbo_Update (profileClass.Profile);

			if (success) {
				if (updateMode == EnumProfileSave.ALL || updateMode == EnumProfileSave.TRAINING) {
					if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...inserting new asgmXprof...");
					try {
						// The row-by-row retry below ignores each insert's result and reports
						// success unless it throws.
						success = new DaoAssignment_x_profile ().dbo_Insert (profileClass.Assigments);
					} catch (Exception e) {
						// Si ocurre un error, intento realizar los insert sin hacer uso de transacciones
						try {
							if (ProjectValues.AllowDebugging)
								UnityEngine.Debug.Log (CN + " Update_ProfileClass()... Mensaje de excepcion: " + e.Message);
							if (ProjectValues.AllowDebugging)
								UnityEngine.Debug.Log (CN + " Update_ProfileClass()... Intentando sin uso de transacciones.");
							var dao_assignments_x_profile = new DaoAssignment_x_profile ();
							foreach (var aItem in profileClass.Assigments) 
							{
								dao_assignments_x_profile.dbo_Insert (aItem);
							}
							success = true;
						} catch (Exception ex) {
							if (ProjectValues.AllowDebugging)
								UnityEngine.Debug.Log (CN + " Update_ProfileClass()... Mensaje de excepcion irrecuperable: " + ex.Message);
							success = false;
						}
					}
					// Clearing after a successful save keeps the next save from inserting the same
					// assignments again.
					if (success)
						profileClass.Assigments.Clear ();
				}
			}

			if (success) {
				if (updateMode == EnumProfileSave.ALL || updateMode == EnumProfileSave.GAME) {
					if (ProjectValues.AllowDebugging)
						Debug.Log (CN + "...updating defeatedEnemies...");
					// Only enemies with defeats are saved. Those with id 0 have never been stored
					// and are inserted; the rest are updated.
					var inserts = profileClass.Enemies.FindAll (x => x.counter_defeats > 0 && x.id == 0);
					var updates = profileClass.Enemies.FindAll (x => x.counter_defeats > 0 && x.id != 0);

					var daoEnemys = new DaoEnemies_defeated ();
					int idx = 0;
					for (int y = 0; y < inserts.Count; y++) {
						// New ids continue from the current row count, and nothing is inserted
						// until after the loop. Example: count 12 with two new enemies gives ids
						// 12 and 13. The ids stay in memory, so later saves update those rows.
						inserts [y].id = (daoEnemys.dbo_Count ()) + idx;
						idx++;
					}

					// && short-circuits, so updates are skipped when the inserts fail.
					success = daoEnemys.dbo_Insert (inserts) && daoEnemys.dbo_Update (updates);
				}
			}
			if (ProjectValues.AllowDebugging)
				Debug.Log (CN + "...compleated.");
			return success;
		}
		#endregion
	}
	#endregion
}
