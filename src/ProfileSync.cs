using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DRAVIVIA;

public class ProfileSync : WebSyncHandler
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ProfileSync>();

    #region +++ operations +++
    #region Metodos de obtención
    /// <summary>
    /// Descarga perfil desde el WS, NO usa token.
    /// </summary>
    /// <param name="id">id del perfil a descargar.</param>
    /// <param name="onReturn">Se ejecuta al finalizar la operación.Si no hubo error se pasa la data obtenida como argumento.</param>
    /// <returns></returns>
    public IEnumerator GetProfileById(string id, System.Action<ProfileClass> onReturn, RefBool cancel = null)
    {
        string[] ids = new string[] { id };
        ProfileClass pc = null;
        // The lambda keeps only the first profile; a null or empty list, including any failed
        // request, reaches onReturn as null.
        yield return GetProfilesById(ids, x => pc = x != null && x.Count > 0 ? x.First() : null, cancel);//se obtiene el perfil(Hasta este punto se considera profile)
        if (onReturn != null)
            onReturn(pc);
    }

    /// <summary>
    /// Descarga perfil(es) desde el WS, NO usa token.
    /// </summary>
    /// <param name="ids">Ids de los perfiles a descargar.</param>
    /// <param name="onReturn">Se ejecuta al finalizar la operación.Si no hubo error se pasa la data obtenida como argumento.</param>
    /// <returns></returns>
    public IEnumerator GetProfilesById(string[] ids, System.Action<List<ProfileClass>> onReturn, RefBool cancel)
    {
        // syncTime is read here but never used afterwards in this method.
        var syncTime = SessionTracker.StaticInstance.SyncPlusAppTime;
        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + "Iniciando obtencion de lista de ProfileClass desde WS...");

        string idList = string.Empty;
        // Builds a comma-separated list, e.g. {"4","9","12"} gives "4,9,12"; an empty array gives
        // an empty string.
        for (int a = 0; a < ids.Length; a++)//se concatenan los ids en un string separado por comas
        {
            idList += ids[a];
            if (a < ids.Length - 1) idList += ",";
        }

        // The timeout scales with the number of ids, so three ids allow 105 seconds.
        var wst = new TWST(NetworkValues.ServerURL + "profile/getById", Tool_GetDeviceInfoParams(), false, 35f * ids.Length);
        wst.Params.AddField("token", NetworkValues.AppToken);
        wst.Params.AddField("ids", idList);
        AddVersionInfo(wst.Params);
        yield return wst.TokenMultiprocessTransaction(cancel);

        LastProcessError = wst.LastProcessError;
        // Entries that convert to null are dropped, so the list can be shorter than ids; on error
        // the result is null, not an empty list.
        List<ProfileClass> profileClasses =  IsLastProcessOK ? SimpleJSON.JSONNode.Parse(wst.LastPetition.text).ToList().ConvertAll(x => (ProfileClass)x).FindAll(x => x != null) : null;

        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + (IsLastProcessOK ? "...se obtubieron " + profileClasses.Count + " perfiles." : "...error, no se obtubieron perfiles."));
        // last_sync_date is set to modified so a freshly downloaded profile counts as already in
        // sync and is not uploaded back.
        if (profileClasses != null)
            profileClasses.ForEach(x => { x.Profile.last_sync_date = x.Profile.modified; });//se repite el trabajo, pero es necesario para no cruzar la interfaz del WS con DateTime auxiliares
        if (onReturn != null) onReturn(profileClasses);
    }

    public IEnumerator AsociateProfileToDevice(int profileId, System.Action<bool> onReturn, RefBool cancel)
    {
        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + "Iniciando asociación con dispositivo en WS...");

        var wst = new TWST(NetworkValues.ServerURL + "profile/associateDeviceById", Tool_GetDeviceInfoParams());
        wst.Params.AddField("token", NetworkValues.AppToken);
        wst.Params.AddField("ids", profileId);
        AddVersionInfo(wst.Params);
        yield return wst.TokenMultiprocessTransaction(cancel);

        LastProcessError = wst.LastProcessError;
        // A transport success is still turned into an error unless the body's Result field is
        // exactly "OK".
        if (IsLastProcessOK && SimpleJSON.JSON.Parse(wst.LastPetition.text)["Result"].Value != "OK") LastProcessError = EnumErrorTypes.ERROR_WS_UNHANDLED_ERROR;

        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + (IsLastProcessOK ? "...perfil asociado" : "...error, no asoció perfil."));
        if (onReturn != null) onReturn(IsLastProcessOK);
    }

    /// <summary>
    /// Crea una representación(id global) en el WS de un perfil de publico general.
    /// Requiere token de la aplicación.
    /// </summary>
    /// <param name="profile"></param>
    /// <param name="onReturn">1er valor es el id global creado, si es 0 no se creó el id, revisar LastProcessError.
    /// 2do valor es el código de usuario del perfil.
    /// </param>
    /// <param name="cancel"></param>
    /// <returns></returns>
    public IEnumerator CreatePublicProfile(Profile_BE profile, System.Action<int, string> onReturn, RefBool cancel)
    {
        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + "Creando Id publica en WS...");

        var wst = new TWST(NetworkValues.ServerURL + "profile/createpm", Tool_GetDeviceInfoParams());
        Tool_AddProfileInfoParams(wst, profile);
        wst.Params.AddField("token", NetworkValues.AppToken);
        AddVersionInfo(wst.Params);
        yield return wst.TokenMultiprocessTransaction(cancel);

        LastProcessError = wst.LastProcessError;
        // On failure the callback still runs, with id 0 and an empty code; callers must check
        // LastProcessError.
        int idGlobal = 0;
        string userCode = string.Empty;
        if (IsLastProcessOK)
        {
            var record = SimpleJSON.JSON.Parse(wst.LastPetition.text)["Record"];
            idGlobal = record["id"].AsInt;
            userCode = record["code"].Value;
        }

        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + (IsLastProcessOK ? "...global id obtenido: " + idGlobal : "...error, no se obtuvo global id."));
        // Unlike the other methods, onReturn is not null-checked here.
        onReturn(idGlobal, userCode);
    }

    public IEnumerator GetProfilesByTeacherCode(string teacherCode, System.Action<SimpleJSON.JSONNode> onReturn, RefBool cancel)
    {
        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + "Iniciando obtencion de perfiles por codigo de profesor " + teacherCode + "...");

        var wst = new TWST(NetworkValues.ServerURL + "profile/wsGetProfilesByCode", Tool_GetDeviceInfoParams());
        wst.Params.AddField("token", NetworkValues.AppToken);
        wst.Params.AddField("code", teacherCode);
        AddVersionInfo(wst.Params);
        yield return wst.TokenMultiprocessTransaction(cancel);

        LastProcessError = wst.LastProcessError;
        // On failure result is null; the null-check on onReturn must stay because callers may pass
        // none.
        SimpleJSON.JSONNode result = IsLastProcessOK ? SimpleJSON.JSON.Parse(wst.LastPetition.text)["Rows"] : null;

        if (ProjectValues.AllowDebugging) UnityEngine.Debug.Log(CN + (IsLastProcessOK ? "...se obtubieron " + result.Count + " perfiles." : "...error, no se obtubieron perfiles."));
        if (onReturn != null) onReturn(result);
    }
    #endregion
    #endregion
}
