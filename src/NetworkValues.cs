/// <summary>
/// Static holder for server settings. The setters are protected, so only derived classes can assign
/// these values.
/// </summary>
public abstract class NetworkValues
    {
        /// <summary>
        /// Only AppToken gets a default here. ServerURL, ApiKey and PassEncryptVector stay null
        /// until a derived class sets them.
        /// </summary>
        static NetworkValues() {
            AppToken = string.Empty;
        }

        protected NetworkValues()
        { 
        }

        /// <summary>
        /// URL del servidor
        /// </summary>
        public static string ServerURL { get; protected set; }

        /// <summary>
        /// Token de la app
        /// </summary>
        public static string AppToken { get; protected set; }

        /// <summary>
        /// Llave de la API
        /// </summary>
        public static string ApiKey { get; protected set; }

        /// <summary>
        /// Vector de encriptación de contraseñas
        /// </summary>
        public static string PassEncryptVector { get; protected set; }
    }
