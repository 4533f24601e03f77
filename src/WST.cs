using System;
using System.Collections;
using System.Text;

using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;


/// <summary>
/// Clase que representa una interface a una transacción de tipo WebService
/// </summary>
public class WST
{

    /// <summary>
    /// Nombra de la clase
    /// </summary>
    private static readonly string CN = OMUtilities.DebugClassNameLabel<WST>(2, null);

    /// <summary>
    /// Tiempo estandard de espera en segundos para finalizar la transacción
    /// </summary>
    public const float STANDARD_PROCESS_TIMEOUT = 35.0f;
    /// <summary>
    /// Número máximo de intentos posibles en un proceso multithread
    /// </summary>
    public const int MAX_PROCESS_TRYS = 3;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="url">Dirección del servidor web</param>
    /// <param name="param">Datos a enviar</param>
    /// <param name="useDefaultHeader">Indica si se debe usar el encabezado estandar de peticiones</param>
    /// <param name="timeout">Tiempo en segundos antes de terminar la peticion</param>
    public WST(string url, WWWForm param = null, bool useDefaultHeader = false, float timeout = STANDARD_PROCESS_TIMEOUT)
        : this(url, param, useDefaultHeader ? WSTHeaderStyle.XML : WSTHeaderStyle.None, timeout)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="url">Dirección del servidor web</param>
    /// <param name="param">Datos a enviar</param>
    /// <param name="headerStyle">Estilo del encabezado de la peticion</param>
    /// <param name="timeout">Tiempo en segundos antes de terminar la peticion</param>
    public WST(string url, WWWForm param, WSTHeaderStyle headerStyle, float timeout = STANDARD_PROCESS_TIMEOUT)
    {
        // The form is stored as given; its header dictionary is added to later when the
        // transaction is processed.
        this.Url = url;
        this.Params = param;
        this.HeaderStyle = headerStyle;
        this.ProcessTimeOut = timeout;
        // A new transaction starts with no attempts; MultiprocessTransaction resets this count
        // again on each call.
        this.TryProcessCount = 0;
    }

    #region atributos
    /// <summary>
    /// Direccion a la que se apunta la transacción
    /// </summary>
    public string Url { get; protected set; }

    /// <summary>
    /// Última peticion recibida
    /// </summary>
    public WWW LastPetition { get; protected set; }

    /// <summary>
    /// Parametros o datos a eviar a a transacción
    /// </summary>
    public WWWForm Params { get; protected set; }

    /// <summary>
    /// Ultimo error reportado por el proceso de la transaccion
    /// </summary>
    public EnumErrorTypes LastProcessError { get; protected set; }

    /// <summary>
    /// Indica si el último proceso fue exitoso o no
    /// </summary>
    public bool IsLastProccessOK
    {
        get
        {
            // Before any process runs, LastProcessError holds the enum default, so this reads true
            // only if that default is NO_ERROR.
            return this.LastProcessError == EnumErrorTypes.NO_ERROR;
        }
    }

    /// <summary>
    /// Conteo de intentos de proceso de la transaccion
    /// </summary>
    public int TryProcessCount { get; protected set; }

    /// <summary>
    /// Indica si se ha llegado al número máximo de intentos de proceso
    /// </summary>
    public bool IsMaxTry
    {
        get
        {
            // With MAX_PROCESS_TRYS at 3, a transaction gets at most three attempts: counts 0, 1
            // and 2 run, and the stop happens at 3.
            return this.TryProcessCount >= MAX_PROCESS_TRYS;
        }
    }

    /// <summary>
    /// Tiempo de operacion maxima permitido
    /// </summary>
    public float ProcessTimeOut { set; get; }

    /// <summary>
    /// Estilo del encabezado de la peticion
    /// </summary>
    public WSTHeaderStyle HeaderStyle { get; protected set; }
    #endregion

    /// <summary>
    /// Corrutina de para procesar una peticion
    /// </summary>
    /// <param name="cancel">'true' si se debe cancelar el proceso</param>
    /// <returns></returns>
    public IEnumerator ProcessTransaction(RefBool cancel)
    {
        // In unplugged mode no request is built and the result is marked cancelled, which is not a
        // retryable error, so retries stop there.
        if (ProjectValues.UnpluggedMode)
        {//Verifica que no se encuentre en modo desconectado donde no estan permitidas las peticiones de red
            Debug.LogError(CN + "¡Se esta intentado una transacción web en modo Unplugged! Transacción cancelada. URL: " + this.Url);
            this.LastProcessError = EnumErrorTypes.PROCESS_CANCELED; //Si la transaccion no se puede realizar, marca un error de proceso
        }
        else
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(CN + "Intentado petición... " + (ProjectValues.HideSensibleDataFromLog ? "****" : this.Params != null ? "Data: " + System.Text.Encoding.Default.GetString(this.Params.data) : string.Empty));
            }
            // Real time is used so the timeout still advances while Time.timeScale is paused.
            float startTime = Time.realtimeSinceStartup;
            //crea la peticion
            try
            {
                // When a form is given its own header dictionary is changed; processing the same
                // form twice adds the same key again and Add throws, which the catch below
                // swallows.
                var headers = this.Params != null ? this.Params.headers : new Dictionary<string, string>();
                // Style flags are combined with bitwise AND, so several headers can apply to one
                // request.
                if ((this.HeaderStyle & WSTHeaderStyle.XML) == WSTHeaderStyle.XML)
                {
                    headers.Add("X-Requested-With", "XMLHttpRequest");
                }

                if ((this.HeaderStyle & WSTHeaderStyle.Contest) == WSTHeaderStyle.Contest)
                {
                    // Reads the current user's profile token; with no user info loaded this throws
                    // and is swallowed by the catch below.
                    headers.Add("Authorization", "Bearer " + SessionValues.CurrentUserInfo.ProfileToken);
                }

                if ((this.HeaderStyle & WSTHeaderStyle.PUT) == WSTHeaderStyle.PUT)
                {
                    headers.Add("X-HTTP-Method-Override", "PUT");
                }

                string h = string.Empty;
                foreach (var item in headers)
                {
                    // The Authorization value is masked even in the header string built for
                    // logging.
                    h += item.Key + ": " + (item.Key == "Authorization" ? "****" : item.Value) + ", ";
                }
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + (headers.Count > 0 ? "...header: " + (ProjectValues.HideSensibleDataFromLog ? "****" : h) : "...no header"));
                }
                // Custom headers need the raw-bytes WWW constructor; without headers a form goes
                // through the form overload, and with neither a GET is sent.
                this.LastPetition = this.Params != null && this.HeaderStyle != WSTHeaderStyle.None ? new WWW(this.Url, this.Params.data, headers) : (this.Params != null ? new WWW(this.Url, this.Params) : (this.HeaderStyle != WSTHeaderStyle.None ? new WWW(this.Url, null, headers) : new WWW(this.Url))); 
            }
            catch (Exception e)
            {
                // On failure LastPetition is cleared and the attempt ends without waiting.
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogWarning(CN + "Ha ocurrido un error al ejecutar la petición: " + e.Message);
                }
                this.LastPetition = null;
                this.LastProcessError = EnumErrorTypes.ERROR_UNHANDLED;
                this.TryProcessCount++;
                yield break;
            }
            //espera la respuesta
            while (!(cancel != null && cancel.Value) && !this.LastPetition.isDone && Time.realtimeSinceStartup - startTime < this.ProcessTimeOut)
            {
                yield return new WaitForSeconds(0.05f);
            }

            //procesa el error o fin correcto
            if (cancel != null && cancel.Value)
            {//La operación ha solicitado cancelación
                this.LastPetition.Dispose();
                this.LastProcessError = EnumErrorTypes.PROCESS_CANCELED;
            }
            else if (this.LastPetition.isDone)
            {//La peticion se ha cumplido, verificamos si existe algun error
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(CN + " Petición recibida: " + (ProjectValues.HideSensibleDataFromLog ? "****" : (this.LastPetition.error + " " + this.LastPetition.text)));
                }
                // An error reply does not mean a bad request: the handler reads the response text
                // to choose the error code.
                this.LastProcessError = WSErrorHandler.GetErrorFromPetition(this.LastPetition);
            }
            else
            {//La operación termino por tiempo de espera impuesto.
                // On timeout the request is neither disposed nor cancelled here.
                this.LastProcessError = EnumErrorTypes.ERROR_PROCESS_TIMEOUT;
            }
        }

        if (ProjectValues.AllowDebugging)
        {
            if (this.IsLastProccessOK)
            {
                Debug.Log(CN + "No se encontraror errores.");
            }
            else
            {
                Debug.LogWarning(CN + "Error al intentar petición: " + this.LastProcessError);
            }
        }
        // Every call counts as an attempt, including unplugged and cancelled ones.
        this.TryProcessCount++;
    }

    /// <summary>
    /// Procesa la transaccion de forma asincrona permitiendo reintentos en la etapa de envio.
    /// </summary>
    /// <param name="cancel">'true' si se debe cancelar el proceso</param>
    /// <returns>IEnumerator para transaccion por corrutina</returns>
    public IEnumerator MultiprocessTransaction(RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + ": Iniciando MultiprocessTransaction: " + this.Url);
        }
        //Configura las bases iniciales para el proceso de la transaccion
        this.TryProcessCount = 0;

        //Intenta los procesamientos
        do
        {
            // Cancellation is checked before each attempt, so a cancel between attempts ends the
            // loop without a new request.
            if (cancel != null && cancel.Value)
            {//El proceso ha sido cancelado
                this.LastProcessError = EnumErrorTypes.PROCESS_CANCELED;
                break;
            }
            //Ejecuta el proceso
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(CN + ": MultiprocessTransaction intento " + this.TryProcessCount);
            }
            // Only errors for which IsRetryableError is true get another try, up to
            // MAX_PROCESS_TRYS attempts in all.
            yield return this.ProcessTransaction(cancel);
        } while (this.LastProcessError.IsRetryableError() && !this.IsMaxTry);//Hasta que el proceso sea exitoso o se llegue al máximo de intentos.

    }



    #region Errores
    /// <summary>
    /// Delegado que atiende los eventos asociados a los errores en el uso de WebServices
    /// </summary>
    public static class WSErrorHandler
    {
        /// <summary>
        /// Nombra de la clase
        /// </summary>
        private static readonly string CN = OMUtilities.DebugClassNameLabel<object>(2, typeof(WSErrorHandler));

        private static bool IsSuccess(WWW petition)
        {
            // These checks match the start of the error string, so they depend on the WWW error
            // text beginning with the status code.
            return petition.error.StartsWith("200");
        }

        private static bool IsCreated(WWW petition)
        {
            return petition.error.StartsWith("201");
        }

        private static bool IsAccepted(WWW petition)
        {
            return petition.error.StartsWith("202");
        }

        private static bool IsPartial(WWW petition)
        {
            return petition.error.StartsWith("203");
        }

        private static bool IsConnectionError(WWW petition)
        {
            // Host-lookup messages differ between 32- and 64-bit builds, so both forms are
            // matched.
            return petition.error.StartsWith("Could not resolve host")   //Para arquitectura x32
                || petition.error.StartsWith("Couldn't resolve host name") //Para Arquitectura x64
                || petition.error.StartsWith("Couldn't connect to server");
        }

        private static bool IsError400(WWW petition)
        {
            return petition.error.StartsWith("400");
        }

        private static bool IsError401(WWW petition)
        {
            return petition.error.StartsWith("401");
        }

        private static bool IsError403(WWW petition)
        {
            return petition.error.StartsWith("403");
        }

        private static bool IsError415(WWW petition)
        {
            return petition.error.StartsWith("415");
        }

        private static bool IsError422(WWW petition)
        {
            return petition.error.StartsWith("422");
        }

        private static bool IsError404(WWW petition)
        {
            return petition.error.StartsWith("404");
        }

        private static bool IsError500(WWW petition)
        {
            return petition.error.StartsWith("500");
        }

        private static bool IsContactingServer(WWW petition)
        {
            // With no server URL configured, no response is treated as coming from the web
            // service.
            return !String.IsNullOrEmpty(NetworkValues.ServerURL) && petition.url.StartsWith(NetworkValues.ServerURL);
        }

        private static bool IsReadingAnImage(WWW petition)
        {
            // A response with no CONTENT-TYPE header is not treated as an image.
            string contentType;
            return petition.responseHeaders.TryGetValue("CONTENT-TYPE", out contentType) && contentType.Contains("image");
        }

        private static bool IsInvalidTokenMessage(string message)
        {
            return message.StartsWith("INVALID TOKEN");
        }
        private static bool IsInvalidProfileTokenMessage(string message)
        {
            return message.StartsWith("token_not_provided");
        }

        private static bool IsDeviceNotFoundMessage(string message)
        {
            return message.StartsWith("Device not found.");
        }

        private static bool IsInvalidImeiFormatMessage(string message)
        {
            return message.StartsWith("El parametro Imei no cumple con el formato establecido.");
        }

        private static bool IsInvalidTransactionMessage(string message)
        {
            return message.StartsWith("Error en transación.");
        }
        /// <summary>
        /// <para>Valida la existencia del flag que indica que el salón del estudiante se encentra bloqueado</para>
        /// </summary>
        /// <param name="message">Mensaje de error</param>
        /// <returns></returns>
        private static bool IsClassroomBlockedMessage(string message)
        {
            return message.StartsWith("CLASSROOM BLOCKED");
        }
        public static EnumErrorTypes GetErrorFromPetition(WWW petition)
        {
			// An empty error string means the transport reported success, and the body is then
			// checked for a service-level error.
			if (!String.IsNullOrEmpty (petition.error)) {

                //petition.error no contiene el codigo de error cuando ocurre con algunos tipos de peticiones
                //por ejemplo con texturas, por eso los siguientes condicionales pueden no cumplirse en todos los casos
                //incluso con respuestas con error, por ejemplo response 415 para la subida de imagenes
                //Por ese mismo motivo, se incluyeron las condiciones adicionales que verifican si se contacto el server
                //y si no se esta leyendo una imagen
				if (IsConnectionError(petition)) {
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogWarning(CN + "...No se alcanzo la URL: " + petition.error + " - " + petition.text);
                    }
					//no se alcanza la url
					return EnumErrorTypes.ERROR_BAD_CONNECTION;
				} else if (IsError400(petition)) {
					if (ProjectValues.AllowDebugging) {
						Debug.LogWarning (CN + "...Error al procesar la peticion: " + petition.error + " - " + petition.text);
					}

                    try
                    {
                        JSONNode jsonResponse = JSON.Parse(petition.text);

                        if (jsonResponse != null
                            && jsonResponse["error"] != null)
                        {
                            // Only a "token_not_provided" message under "error" becomes a
                            // profile-token error; any other 400 body falls through to bad
                            // request.
                            if (IsInvalidProfileTokenMessage(jsonResponse["error"].Value))
                                return EnumErrorTypes.ERROR_WS_INVALID_PROFILE_TOKEN;
                        }
                    }
                    //Si el parse produce un error, dejamos que salga un error generico
                    //por ello capturamos la excepción y continuamos con el flujo
                    catch
                    { }

					// Parse failures are swallowed so a non-JSON 400 still maps to bad request.
					return EnumErrorTypes.ERROR_WS_BAD_REQUEST;

                }
                else if (IsError403(petition))
                {
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogWarning(CN + "...Error al procesar la peticion: " + petition.error + " - " + petition.text);
                    }
                    return EnumErrorTypes.ERROR_WS_FORBIDDEN;
                }
                else if (IsError404(petition))
                {
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogWarning(CN + "...Error al procesar la peticion: " + petition.error + " - " + petition.text);
                    }
                    return EnumErrorTypes.ERROR_NOT_FOUND;
                }
                else if (IsError422(petition))
                {
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogWarning(CN + "...Error al procesar la peticion: " + petition.error + " - " + petition.text);
                    }

                    // The JSON body is read only for server replies that are not images, since
                    // other 422 replies may not carry JSON.
                    if (IsContactingServer(petition) && !IsReadingAnImage(petition))
                    {
                        try
                        {
                            JSONNode jsonResponse = JSON.Parse(petition.text);

                            if (jsonResponse != null
                                && jsonResponse["Result"] != null
                                && jsonResponse["Result"].Value.ToUpper() == "ERROR")
                            {
                                // An invalid token and an unknown device both map to the
                                // invalid-token code.
                                if (IsInvalidTokenMessage(jsonResponse["Message"].Value) || IsDeviceNotFoundMessage(jsonResponse["Message"].Value))
                                {
                                    return EnumErrorTypes.ERROR_WS_INVALID_TOKEN;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //En la mayoria de los caso a este punto ya se descarto que no se puede leer el formato JSON
                            //Por ello no es necesario gastar procesamiento controlando el error
                            //En caso de que en algún punto la respuesta no este en JSON nos saltariamos a retornar el estado unprocessable
                        }

                    }

                    // Any 422 not recognised as a token problem becomes unprocessable.
                    return EnumErrorTypes.ERROR_UNPROCESSABLE;
				} else {
					// 401, 415 and 500 have checks defined but are not tested here, so those codes
					// also end up here as unhandled.
					if (ProjectValues.AllowDebugging) {
						Debug.LogWarning (CN + "...Error al procesar la peticion: " + petition.error + " - " + petition.text);
					}
					//si los codigos de respuesta no estan dentro de las categorias anteriores, entonces
					//ocurrio un error no controlado durante la comunicacion con el server
					return EnumErrorTypes.ERROR_UNHANDLED;
				}
			} else {
                //isContactingServer valida que la respuesta sea del web service
				if (IsContactingServer (petition)) {
					//contacta al server, verifica si lo que esta procesando es 
					//una imagen o la respuesta del web service

					if (IsReadingAnImage (petition)) {
                        if (ProjectValues.AllowDebugging)
                        {
                            Debug.Log(CN + "...Operacion de descarga de Imagen: " + petition.error);
                        }
                        // An image download from the server is accepted without reading its body.
                        return EnumErrorTypes.NO_ERROR;
					} else {
						//se lee la respuesta del web service
                        //si la respuesta no trae un formato json lo declaramos correcto porque 
                        //normalmente no enviamos la respuesta en formato JSON WebService 1.0
                        JSONNode petitionResponse;
                        try
                        {
                            petitionResponse = JSON.Parse(petition.text);
                        }
                        catch (Exception)
                        {
                            petitionResponse = null;
                        }

                        // A null parse result means non-JSON text, which is treated as success to
                        // keep older plain-text replies working.
                        if (petitionResponse != null)
                        {
                            try
                            {
                                return GetErrorFromJsonResponce(petitionResponse);
                            }
                            catch (Exception ex)
                            {
                                if (ProjectValues.AllowDebugging)
                                {
                                    Debug.LogWarning(CN + "...Excepcion al leer JSON desde petition.text: " + ex);
                                }
                            }

                            // If reading the JSON fields throws, the reply is still treated as
                            // success.
                            return EnumErrorTypes.NO_ERROR;
                        }
                        else
                        {
                            if (ProjectValues.AllowDebugging)
                            {
                                Debug.Log(CN + "...la respuesta no esta en formato JSON.");
                            }
                            return EnumErrorTypes.NO_ERROR;
                        }
					}
				} else {
                    //si no se determina un error en la comunicación por parte del WWW, ni la respuesta del WS
                    //se da por exitosa la operacion.
					if (ProjectValues.AllowDebugging) {
						Debug.Log (CN + ": Operacion completada exitosamente: " + petition.error + " - " + petition.text);
					}
					// Responses from hosts other than the configured server are accepted without
					// checking their body.
					return EnumErrorTypes.NO_ERROR;
				}
			}
        }

        /// <summary>
        /// Verifica el json devuelto por los web services, para 
        /// identificar los errores devueltos por ellos
        /// </summary>
        /// <param name="jsonResponse">Json con la respuesta del server</param>
        /// <returns>Un codigo de ENUM_ERROR_TYPES que representa el tipo de error ocurrido</returns>
        private static EnumErrorTypes GetErrorFromJsonResponce(JSONNode jsonResponse)
        {
            if (jsonResponse != null)
            {
                // A JSON reply with no "Result" field counts as success.
                if (jsonResponse["Result"] != null)
                {
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.Log(CN + "Result: " + jsonResponse["Result"].Value + " - Mensaje: " + jsonResponse["Message"].Value);
                    }

                    // The comparison ignores case, so "Error", "ERROR" and "error" all mark a
                    // failure.
                    if (jsonResponse["Result"].Value.ToUpper() == "ERROR")
                    {
                        //Result: Error
                        string errorMessage = jsonResponse["Message"].Value;

                        if (IsInvalidTokenMessage(errorMessage))
                        {//TOKEN INVALIDO
                            return EnumErrorTypes.ERROR_WS_INVALID_TOKEN;
                        }
                        else if (IsInvalidImeiFormatMessage(errorMessage))
                        {//FORMATO IMEI INVALIDO
                            return EnumErrorTypes.ERROR_WS_INVALID_IMEI_FORMAT;
                        }
                        else if (IsInvalidTransactionMessage(errorMessage))
                        {//ERROR DE TRANSACCION
                            return EnumErrorTypes.ERROR_WS_TRANSACTION_ERROR;
                        }
                        else if (IsClassroomBlockedMessage(errorMessage))
                        {//El salón del estudiante se encuentra bloqueado
                            return EnumErrorTypes.ERROR_WS_CLASSROOM_BLOCKED;
                        }
                        else if (errorMessage.ToUpper().StartsWith("SALON NO ENCONTRADO"))
                        {//El ProfileID no se encuentra asociado a ningún salón
                            return EnumErrorTypes.ERROR_WS_CLASSROOM_NOTFOUND;
                        }
                        else if (errorMessage.ToUpper().StartsWith("NO SE ENCONTRO EL PERFIL"))
                        {//El SchoolID o SectionID no corresponden con Profile
                            return EnumErrorTypes.ERROR_WS_PROFILE_NOTFOUND;
                        }
                        else
                        {//Cualquier respuesta que este en "Message", sera el error.
                            return EnumErrorTypes.ERROR_WS_UNHANDLED_ERROR;
                        }
                    }
                    else
                    {//Resultado exitoso en el WS
                        return EnumErrorTypes.NO_ERROR;
                    }
                }
                else
                {//Sin campo Result, la respuesta se considera correcta.
                    return EnumErrorTypes.NO_ERROR;
                }
            }
            else
            {
                // Reached only when called with null; GetErrorFromPetition never passes null,
                // since it checks first.
                return EnumErrorTypes.ERROR_WS_INVALID_JSON_RESPONSE;
            }
        }
    }
    #endregion
}
