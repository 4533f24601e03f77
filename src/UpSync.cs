/*
 * Uploads a profile's locally changed progress to the server, one table per request, all to the
 * same progress endpoint. Each request runs only if the previous step left IsLastProcessOK true,
 * so the first failure skips every later send. The order is assignments, enemies, cards,
 * exercises, and the profile row last. The mode and UseServer2016 decide which tables are sent.
 * When the profile row succeeds, its last_sync_date is advanced both locally and in the session.
 * The static builders lay out the form fields that the endpoint reads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVIVIA;

public class UpSync : WebSyncHandler
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<UpSync>();

    public IEnumerator SendProfileProgress(int profileId, Action<bool> onResult, AppConstants.EnumProfileSave mode = AppConstants.EnumProfileSave.ALL, RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Iniciando envío de progreso del usuario...");

        yield return SessionTracker.SyncStaticPersistentClockWithServer(cancel);
        // This reads the handler's own last status. When it is not OK, nothing is sent, and
        // onResult receives false.
        if (IsLastProcessOK)
        {
            var userinfo = ComSessionValues.DaoTools.Select_ProfileClass_FromLastSync(profileId);
            // Work happens only if the profile was changed after its last sync. When the two times
            // are equal, nothing is uploaded.
            if (userinfo.Profile.modified > userinfo.Profile.last_sync_date)
            {
                JSONObject jProfile, jAssignments, jEnemies, jCards, jExercises;
                ProfileClass.ToServerTables(userinfo, out jProfile, out jAssignments, out jEnemies, out jCards, out jExercises);
                if (IsLastProcessOK)
                {
                    //assignment_x_profile
                    if (mode == AppConstants.EnumProfileSave.TRAINING || mode == AppConstants.EnumProfileSave.ALL)
                    {
                        // A null or empty table is skipped and leaves the status unchanged, so the
                        // next steps still run.
                        if (jAssignments != null && jAssignments.Count > 0)
                        {
                            if (ProjectValues.AllowDebugging) Debug.Log(CN + "...enviando datos de tareas completadas del usuario desde: " + userinfo.Profile.last_sync_date + "...");

                            var wst = new TWST(NetworkValues.ServerURL + "service/send_profile_progress", WebSyncHandler.Tool_GetDeviceInfoParams());
                            AddFieldsToForm(wst.Params, NetworkValues.AppToken, profileId, ServerTables.ASGM_X_PROF, jAssignments);
                            AddVersionInfo(wst.Params);
                            yield return wst.TokenMultiprocessTransaction(cancel);

                            // Copying the request status here is what gates the following blocks,
                            // so a failed table stops every later send.
                            LastProcessError = wst.LastProcessError;
                            if (ProjectValues.AllowDebugging) if (IsLastProcessOK) Debug.Log(CN + "...envio correcto."); else Debug.LogWarning(CN + "...error: " + LastProcessError);
                        }
                    }
                }

                if (IsLastProcessOK)
                {
                    if (mode == AppConstants.EnumProfileSave.GAME || (ProjectValues.UseServer2016 && mode == AppConstants.EnumProfileSave.PROFILE) || mode == AppConstants.EnumProfileSave.ALL)
                    {
                        if (jEnemies != null && jEnemies.Count > 0)
                        {
                            if (ProjectValues.AllowDebugging) Debug.Log(CN + "...enviando datos de enemigos derrotados del usuario...");

                            var wst = new TWST(NetworkValues.ServerURL + "service/send_profile_progress", Tool_GetDeviceInfoParams());
                            AddFieldsToForm(wst.Params, NetworkValues.AppToken, profileId, ServerTables.ENEM_DEFE, jEnemies);
                            AddVersionInfo(wst.Params);
                            yield return wst.TokenMultiprocessTransaction(cancel);

                            LastProcessError = wst.LastProcessError;
                            if (ProjectValues.AllowDebugging) if (IsLastProcessOK) Debug.Log(CN + "...envio correcto."); else Debug.LogWarning(CN + "...error: " + LastProcessError);
                        }
                    }
                }

                if (ProjectValues.UseServer2016)
                {
                    if (IsLastProcessOK)
                    {
                        if (mode == AppConstants.EnumProfileSave.PROFILE || mode == AppConstants.EnumProfileSave.ALL)
                        {
                            if (jCards != null && jCards.Count > 0)
                            {
                                if (ProjectValues.AllowDebugging) Debug.Log(CN + "...enviando datos de cartas del usuario...");

                                var wst = new TWST(NetworkValues.ServerURL + "service/send_profile_progress", WebSyncHandler.Tool_GetDeviceInfoParams());
                                AddFieldsToForm(wst.Params, NetworkValues.AppToken, profileId, ServerTables.CARDS_UNLOCK, jCards);
                                // No version field is added here. Inside this branch UseServer2016
                                // is true, and AddVersionInfo adds nothing in that case.
                                yield return wst.TokenMultiprocessTransaction(cancel);

                                LastProcessError = wst.LastProcessError;
                                if (ProjectValues.AllowDebugging) if (IsLastProcessOK) Debug.Log(CN + "...envio correcto."); else Debug.LogWarning(CN + "...error: " + LastProcessError);
                            }
                        }
                    }
                    if (IsLastProcessOK)
                    {
                        if (mode == AppConstants.EnumProfileSave.TRAINING || mode == AppConstants.EnumProfileSave.ALL)
                        {
                            if (jExercises != null && jExercises.Count > 0)
                            {
                                if (ProjectValues.AllowDebugging) Debug.Log(CN + "...enviando datos de ejercisos del usuario...");

                                var wst = new TWST(NetworkValues.ServerURL + "service/send_profile_progress", WebSyncHandler.Tool_GetDeviceInfoParams());
                                AddFieldsToForm(wst.Params, NetworkValues.AppToken, profileId, ServerTables.EXER_X_PROF, jExercises);
                                yield return wst.TokenMultiprocessTransaction(cancel);

                                LastProcessError = wst.LastProcessError;
                                if (ProjectValues.AllowDebugging) if (IsLastProcessOK) Debug.Log(CN + "...envio correcto."); else Debug.LogWarning(CN + "...error: " + LastProcessError);
                            }
                        }
                    }
                }

                if (IsLastProcessOK)
                {
                    if (ProjectValues.AllowDebugging) Debug.Log(CN + "...enviando datos de perfil del usuario...");

                    var wst = new TWST(NetworkValues.ServerURL + "service/send_profile_progress", Tool_GetDeviceInfoParams());
                    // The profile row is sent last. last_sync_date therefore moves forward only
                    // when every earlier table in this call has succeeded.
                    AddFieldsToForm(wst.Params, NetworkValues.AppToken, profileId, ServerTables.PROFILE, jProfile);
                    AddVersionInfo(wst.Params);
                    yield return wst.TokenMultiprocessTransaction(cancel);

                    LastProcessError = wst.LastProcessError;
                    if (ProjectValues.AllowDebugging) if (IsLastProcessOK) Debug.Log(CN + "...envio correcto."); else Debug.LogWarning(CN + "...error: " + LastProcessError);

                    if (IsLastProcessOK)
                    {
                        // Making last_sync_date equal to modified turns the check at the top false
                        // until the profile changes again. If any send fails, the date stays where
                        // it was, and the next call uploads from the same point.
                        userinfo.Profile.last_sync_date = userinfo.Profile.modified;
                        ComSessionValues.DaoTools.Update_ProfileClass(userinfo, AppConstants.EnumProfileSave.PROFILE);//se actualiza la base de datos local
                        // The in-memory current profile is given the same date, so the session
                        // does not go on treating it as unsynced.
                        if (SessionValues.CurrentUserInfo != null && SessionValues.CurrentUserInfo.Profile.id == userinfo.Profile.id)
                            SessionValues.CurrentUserInfo.Profile.last_sync_date = userinfo.Profile.last_sync_date;
                    }
                }
                if (ProjectValues.AllowDebugging) Debug.Log(CN + (IsLastProcessOK ? "Envio de progreso finalizado correctamente." : "Error en el envio de progreso. Envio cancelado."));
            }
            else if (ProjectValues.AllowDebugging) Debug.Log(CN + "La información de usuario ya se encuentra sincronizada.");
        }
        else if (ProjectValues.AllowDebugging) Debug.Log(CN + "Error al obtener la hora del servidor. Envio cancelado.");
        // onResult may be null. It receives true only when every step that ran succeeded.
        if (onResult != null) onResult(IsLastProcessOK);
    }

    /// <summary>
    /// Rellena los datos del form para el envio de progreso.
    /// </summary>
    /// <param name="form"></param>
    /// <param name="token"></param>
    /// <param name="global_id"></param>
    /// <param name="tableName"></param>
    /// <param name="data"></param>
    public static void AddFieldsToForm(WWWForm form, string token, int global_id, string tableName, JSONObject data)
    {
        form.AddField("token", token);
        // In this mode the id is left-padded to eight digits: 42 becomes "00000042". Otherwise the
        // integer is sent as it is.
        if (ProjectValues.IsIxmelioApkMode) form.AddField("global_idProfile", global_id.ToString("D8"));//se agregan ceros a la izquierda
        else form.AddField("global_idProfile", global_id);

        form.AddField("tableName", tableName);
        form.AddField("data", data.ToString());
        // dataSize is the number of elements in the JSON. For example, an array of three rows
        // gives 3.
        form.AddField("dataSize", data.Count);
    }

    [System.ObsoleteAttribute]
    public static void AddCommonFieldsToFormOld(WWWForm form, string tableName, int global_id, int dataSize, Action<JSONObject> addTableData)
    {
        JSONObject jo = new JSONObject(JSONObject.Type.ARRAY);
        // The callback fills the array. dataSize comes from the caller and is not counted from the
        // array, so the two can disagree.
        addTableData(jo);
        form.AddField("global_idProfile", global_id.ToString());
        form.AddField("tableName", tableName);
        form.AddField("data", jo.ToString());
        form.AddField("dataSize", dataSize.ToString());
    }

    [System.ObsoleteAttribute("La información de cartas desbloqueadas ahora se envia en el perfil.")]
    public static void AddFieldsInForm_Cards_unblocked_x_Profile(WWWForm form, int global_id, List<Cards_unblocked_x_profile_BE> list, DateTime transactionTime)
    {
        JSONObject jo = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var obj in list)
        {
            JSONObject jr = new JSONObject(JSONObject.Type.OBJECT);
            jr.AddField("id_card", obj.id_card.ToString());
            jr.AddField("id_profile", obj.id_profile.ToString());
            jr.AddField("counter_unblocks", obj.counter_unblocks.ToString());
            jr.AddField("counter_deck", obj.counter_deck.ToString());
            string created = string.Empty;
            string modified = string.Empty;
            // In this mode the date part comes from transactionTime and the time of day comes from
            // the row's created value. Otherwise created is used in full.
            if (ProjectValues.IsIxmelioApkMode)
                created = transactionTime.ToString("yyyy-MM-dd") + " " + obj.created.ToString("HH:mm:ss");
            else created = obj.created.ToString("yyyy-MM-dd HH:mm:ss");
            jr.AddField("created", created);
            // modified is always sent as an empty string.
            jr.AddField("modified", modified);//esta tabla no posee modified
            jo.Add(jr);
        }
        // This builder adds no token field, unlike AddFieldsToForm.
        form.AddField("global_idProfile", global_id.ToString());
        form.AddField("tableName", "cards_unblocked_x_profile");
        form.AddField("data", jo.ToString());
        form.AddField("dataSize", list.Count.ToString());
    }

    [System.ObsoleteAttribute("La información de ejercicios resueltos ahora se envia en los tomos realizados.")]
    public static void AddFieldsInForm_Exercise_x_Profile(WWWForm form, int global_id, List<Exercise_x_profile_BE> list, DateTime transactionTime)
    {
        JSONObject jo = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var obj in list)
        {
            JSONObject jr = new JSONObject(JSONObject.Type.OBJECT);
            jr.AddField("id_exercise", obj.id_exercise.ToString());
            jr.AddField("id_profile", obj.id_profile.ToString());
            jr.AddField("id_assignment", obj.id_assignment.ToString());
            string created = string.Empty;
            // created is combined the same way as for cards: the transaction's date with the row's
            // time of day when IsIxmelioApkMode is set.
            if (ProjectValues.IsIxmelioApkMode)
                created = transactionTime.ToString("yyyy-MM-dd") + " " + obj.created.ToString("HH:mm:ss");
            else created = obj.created.ToString("yyyy-MM-dd HH:mm:ss");
            jr.AddField("created", created);
            jo.Add(jr);
        }
        form.AddField("global_idProfile", global_id.ToString());
        form.AddField("tableName", "exercise_x_profile");
        form.AddField("data", jo.ToString());
        // dataSize is the list count, which equals the number of rows serialized above.
        form.AddField("dataSize", list.Count.ToString());
    }
}
