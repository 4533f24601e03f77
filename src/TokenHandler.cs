/*
 * Classifies server error codes and runs a web transaction that retries on connection failures and
 * renews rejected tokens. TokenMultiprocessTransaction nests two loops. The inner loop repeats
 * ProcessTransaction while the error is ERROR_BAD_CONNECTION and the base retry limit is not
 * reached. The outer loop runs again after each token renewal, until three renewals have been
 * spent. The cancel flag is checked before every attempt and on both sides of an app-token
 * refresh, and a raised flag ends the transaction with PROCESS_CANCELED.
 */
using UnityEngine;
using System.Collections;


public static class EnumErrorTypesExtension
{

    public static bool IsOk(this EnumErrorTypes error)
    {
        return error == EnumErrorTypes.NO_ERROR;
    }
    public static bool IsError(this EnumErrorTypes error)
    {
        // A cancelled process is not counted as an error, so callers can tell an abort from a
        // failure.
        return error != EnumErrorTypes.NO_ERROR && error != EnumErrorTypes.PROCESS_CANCELED;
    }
    public static bool IsKnowError(this EnumErrorTypes error)
    {
        // True for every code except these three, including NO_ERROR.
        return error != EnumErrorTypes.ERROR_WS_FORBIDDEN && error != EnumErrorTypes.ERROR_NOT_FOUND && error != EnumErrorTypes.ERROR_UNPROCESSABLE;
    }

    public static bool IsRetryableError(this EnumErrorTypes error)
    {
        return error == EnumErrorTypes.ERROR_BAD_CONNECTION;
    }
    public static bool IsConnectionError(this EnumErrorTypes error)
    {
        // Connection errors and retryable errors are the same single code.
        return error.IsRetryableError();
    }

}

public class TWST:WST
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<TWST>(2);

    public TWST(string url, WWWForm param = null, bool useDefaultHeader = false, float timeout = 35)
        : base(url, param, useDefaultHeader, timeout)
    {
    }
    public TWST(string url, WWWForm param, WSTHeaderStyle headerStyle, float timeout = 35)
        : base(url, param, headerStyle, timeout)
    {
    }

    /// <summary>
    /// Counts token renewals of either kind during one transaction, and is reset at the start of
    /// each call.
    /// </summary>
    public int InvalidTokenCount { get; private set; }
    public const int MAX_INVALID_TOKENS = 3;

    /// <summary>
    /// With a limit of 3, a fourth invalid-token response is not retried, and it is left in
    /// LastProcessError.
    /// </summary>
    public bool IsMaxInvalidToken { get { return InvalidTokenCount >= MAX_INVALID_TOKENS; } }
    

    #region Transacciones

    /// <summary>
    /// Ejecuta la transacción con los parametros iniciales vigentes.
    /// </summary>
    /// <param name="cancel">Es una bandera de cancelación, si se levanta antes de completar la transacción se aborta.</param>
    /// <returns></returns>
    public IEnumerator TokenMultiprocessTransaction(RefBool cancel = null)
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Iniciando MultiprocessTransaction: " + Url);

        // These are reset so that every call gets the full retry and renewal budget, even when the
        // same TWST is reused.
        TryProcessCount = 0;
        InvalidTokenCount = 0;
        bool oneMoreTokenTry;
        do
        {
            do
            {
                if (cancel != null && cancel.Value)
                {
                    LastProcessError = EnumErrorTypes.PROCESS_CANCELED;
                    yield break;
                }

                if (ProjectValues.AllowDebugging) Debug.Log(CN + "MultiprocessTransaction intento " + TryProcessCount);
                yield return ProcessTransaction(cancel);
                // Cleared before the token check, so any outcome other than a rejected token ends
                // the outer loop.
                oneMoreTokenTry = false;

                //se maneja el refresco del token si es necesario
                if (!IsMaxInvalidToken && (LastProcessError == EnumErrorTypes.ERROR_WS_INVALID_TOKEN || LastProcessError == EnumErrorTypes.ERROR_WS_INVALID_PROFILE_TOKEN))
                {
                    // An invalid-token error is not retryable, so the inner loop exits, and
                    // oneMoreTokenTry sends control back through the outer loop for a fresh
                    // attempt.
                    if (LastProcessError == EnumErrorTypes.ERROR_WS_INVALID_TOKEN)
                    {
                        if (cancel != null && cancel.Value) { LastProcessError = EnumErrorTypes.PROCESS_CANCELED; yield break; }
                        yield return ComNetworkValues.RefreshToken(cancel);
                        if (cancel != null && cancel.Value) { LastProcessError = EnumErrorTypes.PROCESS_CANCELED; yield break; }
                        // The form gets the token field with the refreshed app token, so the next
                        // attempt carries it.
                        Params.AddField("token", NetworkValues.AppToken);
                    }
                    else if (LastProcessError == EnumErrorTypes.ERROR_WS_INVALID_PROFILE_TOKEN)
                    {
                        yield return ComSessionValues.ComContestValues.UpdateCurrentProfileToken();
                    }
                    InvalidTokenCount++;
                    oneMoreTokenTry = true;
                }
            }
            while (LastProcessError.IsRetryableError() && !IsMaxTry);//mientras no se supere los limites de intento y el resultado de la iteración sea un error de conexión, se repite.
        }
        while (oneMoreTokenTry);
    }


    #endregion
}
