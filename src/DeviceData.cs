/// <summary>
/// This class obtains the android app config and will be used to get main data from the android MobileApp
/// </summary>
public class DeviceData {

    public DeviceData () { }

    /// <summary>
    /// Gets the operative system of current device.
    /// </summary>
    public static string OSClient () { return UnityEngine.SystemInfo.operatingSystem; }

    /// <summary>
    /// Gets the current app version of the current project value.
    /// </summary>
    public static int AppVersion () { return ProjectValues.VersionCode; }

    /// <summary>
    /// Obtiene el numero de serie del dispositivo.
    /// </summary>
    public static string Serial () {
        // Empty result from android.os.Build is normalised to string.Empty so callers never
        // receive null.
        string serial = string.Empty;
        var androidJavaObject = new UnityEngine.AndroidJavaObject ( "android.os.Build" );
        serial = androidJavaObject.GetStatic<string> ( "SERIAL" );
        if (string.IsNullOrEmpty ( serial )) { serial = string.Empty; }
        return serial;
    }

    /// <summary>
    /// Obtains the Mac Address from the device
    /// </summary>
    public static string MacAddress () {
        string macAddress = string.Empty;

        UnityEngine.AndroidJavaObject wifiManager;
        // The activity wrapper is disposed after the lookup; wifiManager itself stays undisposed
        // and may be null when the service is unavailable.
        using (UnityEngine.AndroidJavaObject unityActivity = new UnityEngine.AndroidJavaClass ( "com.unity3d.player.UnityPlayer" ).GetStatic<UnityEngine.AndroidJavaObject> ( "currentActivity" ))
            wifiManager = unityActivity.Call<UnityEngine.AndroidJavaObject> ( "getSystemService", "wifi" );
        if (wifiManager != null) { macAddress = wifiManager.Call<UnityEngine.AndroidJavaObject> ( "getConnectionInfo" ).Call<string> ( "getMacAddress" ); }

        if (string.IsNullOrEmpty ( macAddress )) { macAddress = string.Empty; }

        // If mac address corresponds to Android 6 mac address restrictions, try read /sys/class/net/wlan0/address
        if (macAddress.Equals ( MACADDR_ANDROID_6 )) {
            try {
                System.IO.StreamReader reader = new System.IO.StreamReader ( "/sys/class/net/wlan0/address" );
                macAddress = reader.ReadLine ();
                reader.Close ();
                UnityEngine.Debug.Log ( "Mac Address found: " + macAddress );
            } catch (System.Exception) {
                UnityEngine.Debug.Log ( "Exception error: Mac Address" );
            }
        }

        return macAddress;
    }

    /// <summary>
    /// Obtiene el modelo o fabricante del telefono.
    /// </summary>
    public static string Model () {
        string phoneModel = string.Empty;
        var androidJavaObject = new UnityEngine.AndroidJavaObject ( "android.os.Build" );
        phoneModel = androidJavaObject.GetStatic<string> ( "MODEL" );
        if (string.IsNullOrEmpty ( phoneModel )) { phoneModel = string.Empty; }
        return phoneModel;
    }

    /// <summary>
    /// Obtiene la marca del telefono.
    /// </summary>
    public static string Brand () {
        string phoneBrand = string.Empty;

        var androidJavaObject = new UnityEngine.AndroidJavaObject ( "android.os.Build" );
        phoneBrand = androidJavaObject.GetStatic<string> ( "BRAND" );
        if (string.IsNullOrEmpty ( phoneBrand )) { phoneBrand = string.Empty; }

        return phoneBrand;
    }

    /// <summary>
    /// Obtains the IMEI (Unique code) from the device
    /// </summary>
    public static string Imei () {
        string imei = string.Empty;

        // The IMEI is discarded (empty string) unless it passes ValidateIMEI below.
        UnityEngine.AndroidJavaObject telManager;
        using (UnityEngine.AndroidJavaObject unityActivity = new UnityEngine.AndroidJavaClass ( "com.unity3d.player.UnityPlayer" ).GetStatic<UnityEngine.AndroidJavaObject> ( "currentActivity" ))
            telManager = unityActivity.Call<UnityEngine.AndroidJavaObject> ( "getSystemService", "phone" );
        imei = telManager.Call<string> ( "getDeviceId" );
        if (ProjectValues.AllowDebugging) { UnityEngine.Debug.Log ( "DeviceData: Validating IMEI..." ); }
        if (!ValidateIMEI ( imei )) { imei = string.Empty; }

        return imei;
    }

    /// <summary>
    /// Valida las condiciones del IMEI para considerarse Android.
    /// IMPORTANTE: solo se admitirán aquellos IMEIs numéricos con longitud de 15 o 17 caracteres
    /// que validen matemáticamente el algoritmo de Luhn.
    /// </summary>
    private static bool ValidateIMEI ( string imei ) {
        long result = 0;
        // Only 15 or 17 digit strings that parse as long pass; long can hold 17 digits, so no
        // overflow occurs here.
        bool isValid = (!string.IsNullOrEmpty ( imei ) && (imei.Length == 15 || imei.Length == 17) && long.TryParse ( imei, out result ));

        // Operación de Módulo 10
        if (isValid) {
            int sum = 0;
            string partialResult = string.Empty;
            // Luhn check over every digit but the last: odd-index digits are doubled and their
            // digits summed, e.g. 7 becomes 14, which adds 1+4=5.
            for (int i = 0 ; i < imei.Length - 1 ; i++) {
                if (i%2 != 0) {
                    partialResult = ((int) char.GetNumericValue ( imei[i] ) * 2).ToString ();
                    sum += partialResult.Length == 2 ? (int) char.GetNumericValue ( partialResult[0] ) + (int) char.GetNumericValue ( partialResult[1] ) : (int) char.GetNumericValue ( partialResult[0] );
                } else {
                    sum += (int) char.GetNumericValue ( imei[i] );
                }
            }
            // The last digit must equal (10 - sum % 10) % 10; e.g. a sum of 67 requires a check
            // digit of 3, and a sum of 70 requires 0.
            isValid &= ((int) char.GetNumericValue ( imei[imei.Length - 1] ) == (10 - sum % 10) % 10);
        }

        if (ProjectValues.AllowDebugging) { UnityEngine.Debug.Log ( "DeviceData.ValidateIMEI: " + isValid + " - " + imei ); }
        return isValid;
    }

    /// <summary>
    /// Cadena constante que indica la mac del dispositivo en Android 6.0 por restricciones.
    /// </summary>
    public const string MACADDR_ANDROID_6 = "02:00:00:00:00:00";
}
