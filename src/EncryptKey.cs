/*
 * On Awake picks the API key for the current APK mode from serialized fields. It then stores the
 * key, the pass vector and device identifiers in shared project and network values. Modes without
 * a key get an empty string, plus a log line when debugging is allowed.
 */
using UnityEngine;

public class EncryptKey : MonoBehaviour
{
    /// <summary>
    /// Class-name label that prefixes this class's log messages.
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<EncryptKey>();

    [Header("Api Key")]
    [SerializeField] private string ApiKeyPlaystore;
    [SerializeField] private string ApiKeyIxmelio;

    [Header("Pass Encrypt Vector")]
    [SerializeField] private string PassEncryptVector;

    private void Awake()
    {
        switch (ProjectValues.ApkMode)
        {
            case EnumAPKMode.LOCAL_ACCOUNTS:
                ComNetworkValues.SetApiKey(ApiKeyPlaystore, gameObject);
                break;

            case EnumAPKMode.SERVER_LOGIN:
                ComNetworkValues.SetApiKey(ApiKeyIxmelio, gameObject);
                break;

            default:
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + "... No se ha establecido Key para el ApkMode actual.");
                }

                ComNetworkValues.SetApiKey(string.Empty, gameObject);
                break;
        }

        ComNetworkValues.SetPassVector(PassEncryptVector, gameObject);

        // Each device identifier is read from DeviceData and stored in ComProjectValues.
        ComProjectValues.SetDeviceImei(DeviceData.Imei());

        ComProjectValues.SetDeviceSerial(DeviceData.Serial());

        ComProjectValues.SetDeviceMac(DeviceData.MacAddress());

        ComProjectValues.SetDeviceBrand(DeviceData.Brand());
        ComProjectValues.SetDeviceModel(DeviceData.Model());
    }
}
