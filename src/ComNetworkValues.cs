/*
 * Holds the network settings shared through NetworkValues and turns them into a base address and
 * an app token. SetUrl, SetApiKey and SetPassVector only write the static fields. RefreshToken
 * needs ServerURL and ApiKey set first: it calls a service under ServerURL and encrypts ApiKey
 * with the returned RSA public key into AppToken. GetWebservicePath prefers an address stored in
 * the local database, and SaveAndLoadWebservicePath writes that address and pushes it into
 * ServerURL, so later calls agree.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using SimpleJSON;
using DRAVIVIA;

public class ComNetworkValues : NetworkValues {

	private static readonly string CN = OMUtilities.DebugClassNameLabel<ComNetworkValues>();

	// ============================================================================
	//CONSTRUCTOR
	public ComNetworkValues(){
		// Do not use it !!!!!
	}

	//IMPLEMENTACION DE FUNCIONES AQUI ****************************************

	public static void SetUrl(string url, GameObject go = null) {
		checkDispatcher(go);
		// ServerURL is joined directly to paths such as "service/generatePublicKey", so it should
		// end with a slash; SaveAndLoadWebservicePath guarantees that, a direct call here does
		// not.
		NetworkValues.ServerURL = url;
	}

	public static void SetApiKey(string apiKey, GameObject go = null) {
		checkDispatcher(go);
		NetworkValues.ApiKey = apiKey;
	}

	public static void SetPassVector(string passVector, GameObject go = null) {
		checkDispatcher(go);
		NetworkValues.PassEncryptVector = passVector;
    }

	/// <summary>
	/// Coroutine that yields while the WST transaction runs. Cancellation is read only after the
	/// transaction returns, and a null cancel counts as not cancelled. On cancel or error, AppToken
	/// keeps its previous value and the outcome is only logged.
	/// </summary>
	public static IEnumerator RefreshToken(RefBool cancel) {

        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + " ...Intentado obtener token...");
        }
        WST wst = new WST(NetworkValues.ServerURL + "service/generatePublicKey", WebSyncHandler.Tool_GetDeviceInfoParams(), false, 35f);
        yield return wst.ProcessTransaction(cancel);

        bool cancelRequest = cancel != null && cancel.Value;
        if (!cancelRequest && wst.LastProcessError == EnumErrorTypes.NO_ERROR) {
            // The response is parsed as JSON, and its "publicKey" field must hold a key in the XML
            // format that FromXmlString reads.
            JSONNode json = JSON.Parse(wst.LastPetition.text);
            string publicKey = json["publicKey"].Value;
            if (ProjectValues.AllowDebugging) {
                Debug.Log(typeof(ComNetworkValues).Name + ": Encriptando respuesta del WS: " + (ProjectValues.HideSensibleDataFromLog ? "****" : publicKey));
            }

            // FromXmlString replaces the key the constructor set up, so the server's key decides
            // the size. Encrypt with false uses PKCS#1 v1.5 padding, which allows 117 input bytes
            // for a 1024-bit key. Encoding.Unicode spends two bytes per character, so an ApiKey of
            // up to 58 characters fits.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
            rsa.FromXmlString(publicKey);
            byte[] apiKeyBytes = Encoding.Unicode.GetBytes(NetworkValues.ApiKey);
            byte[] encrypted = rsa.Encrypt(apiKeyBytes, false);
            NetworkValues.AppToken = Convert.ToBase64String(encrypted);

            if (ProjectValues.AllowDebugging) {
                Debug.Log(typeof(ComNetworkValues).Name + ": Token obtenido y almacenado en AppToken: ****");
            }
        } else if (cancelRequest) {
            if (ProjectValues.AllowDebugging) {
                Debug.Log(typeof(ComNetworkValues).Name + ": Operación cancelada.");
            }
        } else if (ProjectValues.AllowDebugging) {
            Debug.Log(typeof(ComNetworkValues).Name + ": Error al intentar actualizar el token.");
        }
    }

    //  **********************************************************************************************************
    //Get webservice path consults............
    public static string GetWebservicePath() {

        // Resolution order: a non-empty "localServerURL" row wins. Otherwise the address is fixed
        // by ApkMode and then WebserviceMode. Combinations without a case return null after a
        // warning, so callers must handle null.
        Game_BE game_be = null;

        // The address set in the store (UrlsMenu) wins in every mode.
        if (DataService.ExistsDatabase("OraculoDB_v3.db")) {
            // Any exception from the lookup is swallowed and treated as no stored address. When
            // the database file is absent, the lookup is skipped altogether.
            try { game_be = new DaoGame().dbo_Select_ByName("localServerURL"); }
            catch { game_be = null; }
        }
        if(game_be != null && !String.IsNullOrEmpty(game_be.value)) {
            // A missing trailing slash is appended to the returned value, so "host/api" becomes
            // "host/api/".
            if(!game_be.value.EndsWith("/")) { game_be.value = game_be.value + "/"; }
            return game_be.value;
        }

        // Every inner case returns, so neither outer case falls through. Any ApkMode not listed
        // drops to the warning and the null at the end.
        switch (ProjectValues.ApkMode)
        {
            case EnumAPKMode.SERVER_LOGIN:
                if (ProjectValues.AllowDebugging) {
                    Debug.LogWarning(CN + ": No se ha encontrado la dirección del servidor en la BD. Entregando la URL por defecto.");
                }

                switch (ProjectValues.WebserviceMode){
                    case EnumWebserviceMode.IXMELIO_192_168_1_1:
                        return "http://192.168.1.1:8086/";
                    case EnumWebserviceMode.IXMELIO_192_168_123_1:
                         return "http://192.168.123.1:8086/";

                    case EnumWebserviceMode.GALTAREX:
                        return "http://10.240.100.200:8086/";

                    default:
                        if (ProjectValues.AllowDebugging) {
                            Debug.LogWarning(CN + ": Este ServiceMode aun no ha sido implementado.");
                        }
                        return null;
                }
            case EnumAPKMode.LOCAL_ACCOUNTS:
                switch (ProjectValues.WebserviceMode)
                {
                    case EnumWebserviceMode.DESARROLLO:
                        return "http://203.0.113.10/om-api/";

                    case EnumWebserviceMode.RENRINIA:
                        return "http://quiz.learning-portal.example/";

                    case EnumWebserviceMode.PRE_PRODUCCION:
                        return "http://203.0.113.11/om-api/";

                    case EnumWebserviceMode.STRESS_SERVER:
                        return "http://203.0.113.12/om-api-test/";

                    default:
                        if (ProjectValues.AllowDebugging) {
                            Debug.LogWarning(CN + ": Este ServiceMode aun no ha sido implementado.");
                        }
                        return null;
                }
        }
        if (ProjectValues.AllowDebugging) {
            Debug.LogWarning(CN + ": Este ApkMode aun no ha sido implementado.");
        }

        return null;
    }

	/// <summary>
	/// Persists a new base address and applies it at once; null or empty input only logs and
	/// changes nothing. The slash is normalised before saving, so the value GetWebservicePath later
	/// reads already ends in "/".
	/// </summary>
	public static void SaveAndLoadWebservicePath(string newURL) {
		if (!String.IsNullOrEmpty(newURL)) {
			if (!newURL.EndsWith("/")) {
				newURL += "/";
			}

			DaoGame dao = new DaoGame();

			Game_BE game_be = dao.dbo_Select_ByName("localServerURL");
			if (game_be == null) {
				if (ProjectValues.AllowDebugging) {
					Debug.Log("Campo no encontrado en base de datos. Creando nuevo.");
                }
				game_be = new Game_BE();
				// A missing row is created under the name GetWebservicePath reads, with the
				// current row count plus one as its id.
				game_be.id = dao.dbo_Count() + 1;
                game_be.name = "localServerURL";
            }
			game_be.value = newURL;
			game_be.modified = SessionTracker.StaticInstance.SyncPlusAppTime;

			dao.dbo_UpdateOrInsert(game_be);

			// SetUrl updates ServerURL, so requests made after this call use the new address
			// without reading the database again.
			SetUrl(game_be.value);
		} else {
			if (ProjectValues.AllowDebugging) {
				Debug.Log("Valor vacio o nulo de URL encontrado.");
			}
		}
    }

    public static string GetImageURL(string baseUrl)
    {
        // When this ProjectValues flag is set, baseUrl is treated as a path on ServerURL, and a
        // slash is inserted only if baseUrl lacks a leading one. For example, "img/a.png" gives
        // ServerURL + "/img/a.png". Otherwise baseUrl is returned unchanged. This branch needs
        // baseUrl to be non-null.
        if (ProjectValues.IsIxmelioApkMode)
        {
            return NetworkValues.ServerURL + (baseUrl.StartsWith("/") ? "" : "/") + baseUrl;
        }
        else
        {
            return baseUrl;
        }
    }

    // ============================================================================
    //IMPLEMENTACION PRIVADA

	private static void checkDispatcher(GameObject go = null) {
		string msj = "***TrainingValuesDispatcher::: ";
		// The message is built in every case but is logged only when a GameObject is passed and
		// debugging is on.
		if (go != null) {
			msj += "___gameObject::: " + go.name;
			if (ProjectValues.AllowDebugging) {
				Debug.Log(msj);
			}
		}
	}
}
