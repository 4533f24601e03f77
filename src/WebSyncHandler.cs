using UnityEngine;
using System;
using System.Collections;

public class WebSyncHandler
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<WebSyncHandler>();

    public static class EnemyDefFields
    {
        public const string ID_ENEMY = "id_enemy";
        public const string ID_PROFILE = "id_profile";
        public const string COUNT_DEF = "counter_defeats";
        public const string DECK_UNLOCK = "deck_Unblocked";
        public const string CREATED = "created";
        public const string MODIFIED = "modified";
    }
    public static class ServerTables
    {
        public const string PROFILE = "profile";
        public const string ASGM_X_PROF = "assignment_x_profile";
        public const string ENEM_DEFE = "enemies_defeated_x_profile";
        public const string CARDS_UNLOCK = "cards_unblocked_x_profile";
        public const string EXER_X_PROF = "exercise_x_profile";
    }

    #region +++ members +++
    /// <summary>
    /// Status del ultimo proceso.
    /// </summary>
    public EnumErrorTypes LastProcessError { get; protected set; }
    /// <summary>
    /// Every operation overwrites LastProcessError, so this reflects only the most recent request.
    /// </summary>
    public bool IsLastProcessOK { get { return LastProcessError == EnumErrorTypes.NO_ERROR; } }
    public bool LastProcessErrorMessage { get; protected set; }

    #endregion

    #region +++ operations +++
    /// <summary>
    /// Sincroniza la hora del sistema con el server.
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetServerTime(Action<DateTime> onReturn, RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Obteniendo hora del servidor...");

        var wst = new WST(NetworkValues.ServerURL + "DateTimeSync.php");
        yield return wst.MultiprocessTransaction(cancel);

        LastProcessError = wst.LastProcessError;
        DateTime result = DateTime.MinValue;
        if (IsLastProcessOK)
        {
#pragma warning disable 252,184

            try
            {
                // A missing serverTime key gives null through the explicit string conversion,
                // which is treated as an invalid response.
                string str_dateTime = (string)SimpleJSON.JSON.Parse(wst.LastPetition.text)["serverTime"];
                if(str_dateTime != null)
                {
                    // Parsing uses the current culture; a parse exception is caught below and
                    // reported as an invalid response.
                    result = DateTime.Parse(str_dateTime);
                    // MinValue doubles as the failure marker, so a server reply equal to it counts
                    // as an error.
                    if (result == DateTime.MinValue) LastProcessError = EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE;
                }
                else
                {
                    LastProcessError = EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE;
                }
            }
            catch (Exception)
            {
                LastProcessError = EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE;
            }
#pragma warning restore 252,184
        }
        if (ProjectValues.AllowDebugging) if (IsLastProcessOK) Debug.Log(CN + "...hora obtenida: " + result); else Debug.LogWarning(CN + "...error: " + wst.LastProcessError);
        // On any failure the callback still runs, with DateTime.MinValue.
        onReturn(result);
    }
    /// <summary>
    /// Obtiene la hora del servidor y, si no se encontraron errores y el parametro constantServerTimeUpdate esta activo, la entrega a la acción.
    /// </summary>
    /// <param name="onResultOK">Se ejecuta al finalizar la operación solo si constantServerTimeUpdate esta activo.</param>
    /// <param name="cancel"></param>
    /// <returns></returns>
    public IEnumerator GetAndUpdateServerTime(Action<DateTime> onResultOK, RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Obteniendo y actualizando hora del servidor...");

        // Without a server URL no request is made and LastProcessError keeps its previous value.
        if (!string.IsNullOrEmpty(NetworkValues.ServerURL))
        {
            DateTime transactionDate = DateTime.MinValue;
            yield return GetServerTime(x => { transactionDate = x; }, cancel);

            if (IsLastProcessOK)
            {
                // onResultOK runs only when the time was obtained and the constant-update flag is
                // on; otherwise nothing is called back.
                if (ProjectValues.ConstantServerTimeUpdate)
                    onResultOK(transactionDate);
            }
            else if (ProjectValues.AllowDebugging) Debug.Log(CN + "...error en la transacción, actualización de hora de servidor cancelada.");
        }
        else if (ProjectValues.AllowDebugging) Debug.Log(CN + "...serverURL no establecida, actualización de hora de servidor cancelada.");
    }

    /// <summary>
    /// Crea un WWWForm cargado con los parametros de información de dispositivo(DeviceInfo)
    /// </summary>
    /// <returns></returns>
    public static WWWForm Tool_GetDeviceInfoParams()
    {
        WWWForm parms = new WWWForm();
        Tool_AddDeviceInfoParams(parms);
        return parms;
    }
    /// <summary>
    /// Agrega los parametros de información de dispositivo al WWWForm suministrado.
    /// </summary>
    /// <param name="parms"></param>
    private static void Tool_AddDeviceInfoParams(WWWForm parms)
    {
        parms.AddField("imei", ProjectValues.DeviceImei);
        parms.AddField("serial", ProjectValues.DeviceSerial);
        parms.AddField("mac", ProjectValues.DeviceMac);
        parms.AddField("product_type", (int)ProjectValues.ProductType);
        parms.AddField("product_version", ProjectValues.VersionName);
        // The platform field is sent only for these two APK product types.
        if (ProjectValues.ProductType == EnumProductType.APK_IXMELIO || ProjectValues.ProductType == EnumProductType.APK_GALTAREX)
            parms.AddField("platform", "0");
    }

    /// <summary>
    /// Agrega al WWWForm suministrado los campos de la información de perfil.
    /// </summary>
    /// <param name="wst"></param>
    /// <param name="profile"></param>
    public static void Tool_AddProfileInfoParams(WST wst, DRAVIVIA.Profile_BE profile)
    {
        if (ProjectValues.UseServer2016)
        {
            wst.Params.AddField("nickname", profile.nickname);
            wst.Params.AddField("name", profile.name);
            wst.Params.AddField("last_name", profile.last_name);
            wst.Params.AddField("gender", profile.gender);
            wst.Params.AddField("grade", profile.grade);
            wst.Params.AddField("gold", profile.gold);
            // The form key is spelled "deteled" here; the server receives it under that name.
            wst.Params.AddField("deteled", profile.deleted);
        }
        else
        {
            wst.Params.AddField("nickname", profile.nickname);
            wst.Params.AddField("name", profile.name);
            wst.Params.AddField("last_name", profile.last_name);
            wst.Params.AddField("gender", profile.gender);
            wst.Params.AddField("id_classroom", profile.id_classroom);
            wst.Params.AddField("cards_unblocked", profile.cards_unblocked);
            wst.Params.AddField("deck_unblocked", profile.deck_unblocked);
        }
    }

    /// <summary>
    /// Agregue campos que indican la versión del contrato del WS y del cliente.
    /// </summary>
    /// <param name="form"></param>
    protected void AddVersionInfo(WWWForm form)
    {
        if(!ProjectValues.UseServer2016)
        {
            // The contract version field is sent only to the pre-2016 server.
            form.AddField("version", (2).ToString());
        }
    }

    /// <summary>
    /// Agrega al formulario un token identificador común a todas las transacciones.
    /// </summary>
    /// <param name="wst"></param>
    protected void AddTokenParam(WST wst)
    {
        wst.Params.AddField("token", NetworkValues.AppToken);
    }
    #endregion
}
