/*
 * Stores project-wide configuration in the static fields inherited from ProjectValues: versions,
 * APK and webservice modes, debugging, device identity, database versions and update flags. Each
 * setter writes its field and calls checkDispatcher, which logs the active scene and the calling
 * GameObject only when one is passed and debugging is on. Logging reads AllowDebugging at call
 * time, so setters run before SetAllowDebugging(true) stay silent. SetDBVersionInfoFromDB reads
 * three named rows from the local database and parses them into the version fields.
 */
using System;
using System.Collections.Generic;
using DRAVIVIA;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class ComProjectValues : ProjectValues
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ComProjectValues>(4, null);
    // ============================================================================

    //CONSTRUCTOR
    public ComProjectValues() {
        // Do not use it !!!!!
    }

    //IMPLEMENTACION DE FUNCIONES AQUI ****************************************
    public static void SetVersionName(string versionName, GameObject go = null) {
        ProjectValues.VersionName = versionName;
        // Unlike most setters here, the version name is logged even when no GameObject is given,
        // as long as debugging is on.
        if (ProjectValues.AllowDebugging) {
            Debug.Log("Version: " + ProjectValues.VersionName);
        }
        checkDispatcher(go);
    }

    public static void SetVersionCode(int versionCode, GameObject go = null) {
        ProjectValues.VersionCode = versionCode;
        checkDispatcher(go);
    }

    public static void SetAPKMode(EnumAPKMode apkMode, GameObject go = null) {

        // ApkMode and WebserviceMode together pick the default server address in
        // ComNetworkValues.GetWebservicePath and the profile scene in ComSceneSwitch, so changing
        // either changes both.
        ProjectValues.ApkMode = apkMode;

        checkDispatcher(go);
    }

    public static void SetWebServiceMode(EnumWebserviceMode wsMode, GameObject go = null) {

        ProjectValues.WebserviceMode = wsMode;

        checkDispatcher(go);
    }

    public static void SetUnpluggedMode(bool active, GameObject go = null) {
        ProjectValues.UnpluggedMode = active;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "Establecido modo de conexión " + (ProjectValues.UnpluggedMode ? "desconectado" : "conectado"));
        }
        checkDispatcher(go);
    }

    public static void SetAllowDebugging(bool active, GameObject go = null) {
        // Takes effect immediately: this call's own checkDispatcher and every later log line read
        // the new value.
        ProjectValues.AllowDebugging = active;
        checkDispatcher(go);
    }

    public static void SetAspectRatio(EnumAspectRatios aspectRatio, GameObject go = null){
        ProjectValues.AspectRatio = aspectRatio;
        checkDispatcher(go);
    }

    [Obsolete]
    public static void SetSyncProfileAtLogIn(bool syncronize, GameObject go = null) {
        ProjectValues.SyncProfileAtLogIn = syncronize;
        checkDispatcher(go);
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "SyncronizeProfileAtLogIn establecido:" + ProjectValues.SyncProfileAtLogIn);
        }
    }

    public static void SetConstantServerTimeUpdate(bool value, GameObject go = null) {
        ProjectValues.ConstantServerTimeUpdate = value;
        checkDispatcher(go);
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "ConstantServerTimeUpdate establecido:" + value);
        }
    }

    public static void SetDeviceImei(string deviceImei, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.DeviceImei = deviceImei;
    }

    public static void SetDeviceSerial(string deviceSerial, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.DeviceSerial = deviceSerial;
    }

    public static void SetDeviceMac(string deviceMac, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.DeviceMac = deviceMac;
    }

    public static void SetDeviceBrand(string deviceBrand, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.DeviceBrand = deviceBrand;
    }

    public static void SetDeviceModel(string deviceModel, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.DeviceModel = deviceModel;
    }

    public static void SetDBVersionInfoFromDB() {
        // Reads and then applies; GetVersionInfoFromDB must return its rows in the order
        // SetDBVersionInfo indexes them.
        SetDBVersionInfo(GetVersionInfoFromDB());
    }

    public static void SetDBVersionInfo(List<Game_BE> versionInfo) {
        // Relies on position, not on row names. Index 0 is the main version and 1 the structure
        // version, both parsed as int; index 2 is the last data sync date, parsed with
        // DateTime.Parse under the current culture. A list shorter than three throws
        // ArgumentOutOfRangeException, and non-numeric text throws FormatException. A null entry
        // throws when .value is read. Fields assigned before a failure keep their new values.
        ProjectValues.DBMainVersion = int.Parse(versionInfo[0].value);
        ProjectValues.DBStructureVersion = int.Parse(versionInfo[1].value);
        ProjectValues.DBDataVersion = DateTime.Parse(versionInfo[2].value);
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "DBVersionInfo establecida: Main=" + ProjectValues.DBMainVersion + " Struc=" + ProjectValues.DBStructureVersion + " Data=" + ProjectValues.DBDataVersion);
        }
    }

    public static void SetBDStructureVersion(int strVer, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.DBStructureVersion = strVer;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "DBStructureVersion establecida: " + strVer);

        }
    }

    public static void SetDBDataVersion(DateTime dataVer, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.DBDataVersion = dataVer;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "DBStructureVersion establecida: "+dataVer);

        }
    }

    public static void SetDBPassword(string value, GameObject go = null) {
        checkDispatcher(go);
        // Only the fact that a password was set is logged, never its value.
        ProjectValues.DBPassword = value;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + "DBPassword establecida");
        }
    }

    public static void SetRequireApkUpdate(bool requireUpdate, string updateInfo = null , GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.RequireApkUpdate = requireUpdate;
        // updateInfo defaults to null, and the log prints an empty string in that case.
        ProjectValues.ApkUpdateInfo = updateInfo;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN+"RequireApkUpdate establecido: "+ProjectValues.RequireApkUpdate + ", " + (ProjectValues.ApkUpdateInfo ?? string.Empty));
        }
    }

    public static void SetRequireDataUpdate(bool requireUpdate, string dataUpdateInfo, GameObject go = null) {
        checkDispatcher(go);
        ProjectValues.RequireDataUpdate = requireUpdate;
        // Unlike SetRequireApkUpdate, dataUpdateInfo has no default and is not logged.
        ProjectValues.DataUpdateInfo = dataUpdateInfo;
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN+"RequireDataUpdate establecido: "+ProjectValues.RequireDataUpdate);
        }
    }

    public static void ClearRequiredDataUpdate(GameObject go = null) {
        // Clearing sets the flag to false and the info to null, and passes the caller's GameObject
        // on for logging.
        SetRequireDataUpdate(false,null,go);
    }

    // ============================================================================
    //IMPLEMENTACION PRIVADA
    private static void checkDispatcher(GameObject go = null) {
        // GetActiveScene is queried on every setter call, even when nothing ends up being logged.
        string msj = "***SceneSwitchDispatcher::: " + SceneManager.GetActiveScene().name;
        if (go != null) {
            msj += "___gameObject::: " + go.name;
            if (ProjectValues.AllowDebugging) {
                Debug.Log(msj);
            }
        }
    }

    private static void debug(GameObject go = null) {
        // Uses the same message format as checkDispatcher but logs whenever a GameObject is
        // passed, regardless of AllowDebugging.
        string msj = "***ComProjectValues_from::: " + SceneManager.GetActiveScene().name;
        if (go != null) {
            msj += "___gameObject::: " + go.name;
            Debug.Log(msj);
        }
    }

    /// <summary>
    /// Obtiene los valores dentro del DB que indican la estructura y version de datos actuales.
    /// </summary>
    /// <returns>The version info from db.</returns>
    private static List<Game_BE> GetVersionInfoFromDB() {
        List<Game_BE> versionInfo = new List<Game_BE>();
        DaoGame dao = new DaoGame();

        // Rows are added in a fixed order (main version, structure version, last data sync date)
        // because SetDBVersionInfo depends on it. A lookup that finds nothing still adds whatever
        // dbo_Select_ByName returns, keeping the positions aligned.
        versionInfo.Add(dao.dbo_Select_ByName("dbMainVersion"));
        versionInfo.Add(dao.dbo_Select_ByName("dbStructureVersion"));
        versionInfo.Add(dao.dbo_Select_ByName("dbDataLastSyncDate"));

        return versionInfo;
    }
}
