using System;

/// <summary>
/// Static build, device and database settings. Most setters are protected, so only subclasses
/// assign them. AllowCache, RestoreOnEncryptionError and the last few flags are publicly settable
/// from anywhere.
/// </summary>
public abstract class ProjectValues
    {
        /// <summary>
        /// The class is abstract and its constructor is protected, so it is never created directly.
        /// Everything is read through the static members.
        /// </summary>
        protected ProjectValues()
        { 
        }

        /// <summary>
        /// Nombre de esta versión
        /// </summary>
        public static string VersionName { get; protected set; }

        /// <summary>
        /// Número de código de esta versión
        /// </summary>
        public static int VersionCode { get; protected set; }

        /// <summary>
        /// Tipo de producto (Ixmelio M1, M2, M3 o PlayStore)
        /// </summary>
        public static EnumProductType ProductType
        {
            // Computed on every read from ApkMode and WebserviceMode, so it always reflects the
            // current values of both.
            get
            {
                // The Play Store check comes first and overrides the webservice provider. Any
                // provider other than GALTAREX, including an unset default, maps to IXMELIO_2.
                return IsPlayStoreApkMode ? EnumProductType.PLAYSTORE : 
                       WebserviceMode == EnumWebserviceMode.GALTAREX ? EnumProductType.IXMELIO_1 : 
                                                                      EnumProductType.IXMELIO_2;
            }
        }

        /// <summary>
        /// Proporción de la pantalla
        /// </summary>
        public static EnumAspectRatios AspectRatio { get; protected set; }

        /// <summary>
        /// Nombre del modo de operar de la APK (Puede ser LOCALACCOUNTS o SERVERLOGIN)
        /// </summary>
        public static EnumAPKMode  ApkMode { get; protected set; }

        /// <summary>
        /// Proveedor de servicios web
        /// </summary>
        public static EnumWebserviceMode WebserviceMode { get; protected set; }

        /// <summary>
        /// Modo desconectado
        /// </summary>
        public static bool UnpluggedMode { get; protected set; }

        /// <summary>
        /// Habilita los mensajes de depuración
        /// </summary>
        public static bool AllowDebugging { get; protected set; }

        /// <summary>
        /// Habilita la cache de peticiones al servidor (En desarrollo - opción editor)
        /// </summary>
        public static bool AllowCache { get; set; }

        /// <summary>
        /// Indica si se debe sincronizar al iniciar sesión (La sincronización del perfil es obligatoria para obtener el PROFILE_TOKEN)
        /// </summary>
        [Obsolete("Con la aparición de Contest la sincronización ya no es opcional, pues se requiere para obtener el PROFILE_TOKEN")]
        public static bool SyncProfileAtLogIn { get; protected set; }

        /// <summary>
        /// Comprueba la hora del servidor constantemente
        /// </summary>
        public static bool ConstantServerTimeUpdate { get; protected set; }

        /// <summary>
        /// Comprueba si la versión de la APK es la de la Play Store
        /// </summary>
        public static bool IsPlayStoreApkMode
        {
            // LOCAL_ACCOUNTS is the mode treated as the Play Store build. ProductType depends on
            // this check.
            get { return ApkMode == EnumAPKMode.LOCAL_ACCOUNTS; }
        }

        /// <summary>
        /// Comprueba si la versión de la APK es la del Ixmelio (M1, M2 o M3)
        /// </summary>
        public static bool IsIxmelioApkMode
        {
            // If ApkMode is neither LOCAL_ACCOUNTS nor SERVER_LOGIN, this and IsPlayStoreApkMode
            // are both false. ProductType then decides only by WebserviceMode.
            get { return ApkMode == EnumAPKMode.SERVER_LOGIN; }
        }

        /// <summary>
        /// IMEI del dispositvo
        /// </summary>
        public static string DeviceImei { get; protected set; }

        /// <summary>
        /// Serial del dispositivo
        /// </summary>
        public static string DeviceSerial { get; protected set; }

        /// <summary>
        /// MAC del dispositivo
        /// </summary>
        public static string DeviceMac { get; protected set; }

        /// <summary>
        /// Marca del dispositivo
        /// </summary>
        public static string DeviceBrand { get; protected set; }

        /// <summary>
        /// Modelo del dispositivo
        /// </summary>
        public static string DeviceModel { get; protected set; }

        /// <summary>
        /// Versión principal de la base de datos
        /// </summary>
        public static int DBMainVersion { get; protected set; }

        /// <summary>
        /// Versión de estructura de la base de datos
        /// </summary>
        public static int DBStructureVersion { get; protected set; }

        /// <summary>
        /// Fecha del contenido de la base de datos
        /// </summary>
        public static DateTime DBDataVersion { get; protected set; }

        /// <summary>
        /// Nombre de la base de datos actual
        /// </summary>
        public static string DBName { get { return AppConstants.DataBase.DATABASE_NAME; } }

        /// <summary>
        /// Clave de desencriptación de la base de datos
        /// </summary>
        public static string DBPassword { get; protected set; }

        /// <summary>
        /// Restaura la base de datos original en caso que la contraseña falle
        /// </summary>
        public static bool RestoreOnEncryptionError { get; set; }

        /// <summary>
        /// Indica si la APK requiere actualizarse
        /// </summary>
        public static bool RequireApkUpdate { get; protected set; }

        /// <summary>
        /// Información de la APK por actualizarse
        /// </summary>
        public static string ApkUpdateInfo { get; protected set; }

        /// <summary>
        /// Indica si la APK requiere actualización de datos
        /// </summary>
        public static bool RequireDataUpdate { get; protected set; }

        /// <summary>
        /// Información del contenido por actualizarse
        /// </summary>
        public static string DataUpdateInfo { get; protected set; }

        /// <summary>
        /// Indica si en el unity editor debe intentar migrar los datos de login, idioma con datos almacenados en PlayerPrefs de quema o de build anterior
        /// </summary>
        public static bool MigrateAppDataOnEditor { get; set; }

        /// <summary>
        /// Usar servidor 2016
        /// </summary>
        public static bool UseServer2016 { get; set; }

        /// <summary>
        /// Prepara el modo de la aplicación para la prueba automática
        /// </summary>
        public static bool PrepareForAutoUnitTest { get; set; }

        /// <summary>
        /// Oculta información sensible en logs
        /// </summary>
        public static bool HideSensibleDataFromLog { get; set; }
    }
