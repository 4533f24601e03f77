/*
 * Lets a scene force test settings at startup from Inspector fields instead of the normal
 * configuration.
 */
using UnityEngine;

public class DebugUpdate : MonoBehaviour
{
    public bool Testing;
    [Header("Application")]
    public EnumAPKMode APKMode;
    public EnumWebserviceMode WSMode;

    [Header("Server")]
    [Tooltip("Cuando esta activado y la ejecución es desde editor, se realiza una migración de la data de aplicación de v2.4 a v3.")]
    public bool UseServer2016;

    private void Awake()
    {
        // Does nothing unless Testing is checked, which leaves the project values untouched.
        if(!Testing) return;

        ComProjectValues.SetAllowDebugging(true, gameObject);
        ComProjectValues.SetAPKMode(APKMode);
        ComProjectValues.SetWebServiceMode(WSMode);
        // The server URL is read from the web service path only after the web service mode has
        // been set.
        ComNetworkValues.SetUrl(ComNetworkValues.GetWebservicePath());
        ComProjectValues.SetDBVersionInfoFromDB();

        ProjectValues.UseServer2016 = UseServer2016;

        // Marks a data update as required, using a fixed JSON payload that lists assignment ids.
        ComProjectValues.SetRequireDataUpdate(true, "{\"current_db\":true,\"date_app\":\"2017 - 04 - 10 00:00:00\",\"assignments\":[39,41,42,43,44,45,46,47,48,49,50,51,52,53,54,55,56,58,59,60,61,62,63,64,67,68,69,70,71,72,73,74,75,76,77,78,79,80,82,83,84,86,87,88,90,91,92,93,94,95,96,97,98,99,100,101,102,103,104,105,106,114,115,121,125,126,127,128,129,131,132,133,134,135,136,137,138,139,140,141,142,143,145]}", gameObject);
    }
}
