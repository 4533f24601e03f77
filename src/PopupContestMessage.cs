/*
 * Single-button notice popup whose button label is set for each call. TryTaskWhileConnectionError
 * runs a coroutine task, and each time the task reports a connection error it blocks on a retry
 * notice and runs the task again. Any other error gets a single apology notice, and the loop
 * stops.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class PopupContestMessage : CustomBasePopup<PopupContestMessage>
{
    [SerializeField]
    private Text _refBtnText;

    void Awake()
    {
        PopupContestMessage.Instance = this;
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// The button text is applied through postInstance, so it is set before the popup appears. The
    /// user callback ignores which answer was given.
    /// </summary>
    public static void ShowMessage(string message, string btnTextMessage, Action onResult = null)
    {
        PopupContestMessage.ShowMessage(PrefabLib.Popups.PopupContestMessage, message, delegate(PopupContestMessage x) {
            x._refBtnText.text = btnTextMessage;
        }, (onResult != null) ? (Action<DialogResult>)delegate(DialogResult x) {onResult();} : null);
    }

    public static IEnumerator ShowMessageModal(string message, string btnTextMessage, Action onResult = null)
    {
        yield return PopupContestMessage.ShowMessageModal(PrefabLib.Popups.PopupContestMessage, message, delegate(PopupContestMessage x) {
            x._refBtnText.text = btnTextMessage;
        }, (onResult != null) ? (Action<DialogResult>)delegate(DialogResult x) {onResult();} : null);
    }

    /// <summary>
    /// The task receives a callback through which it reports its result. If it never calls that
    /// callback, error keeps its previous value, which is NO_ERROR on the first run. Example: a
    /// task that reports a connection error twice and then a non-connection result runs three
    /// times. The user sees two reconnect notices, and onReturn gets that last result.
    /// </summary>
    public static IEnumerator TryTaskWhileConnectionError(Func<Action<EnumErrorTypes>, IEnumerator> task, Action<EnumErrorTypes> onReturn = null, string message = "Has perdido conexión.\nPor favor, no cierres el aplicativo", string button = "Volver a conectar")
    {
        EnumErrorTypes error = EnumErrorTypes.NO_ERROR;
        do
        {
            //Envía la solicitud de envío de información a los contenedores
            yield return task(delegate(EnumErrorTypes funcError){
                error = funcError;
            });

            //Verifica si ocurrió un error de conexión o el envío de contenedores no resultó exitoso, 
            if(error.IsConnectionError())
            {
                // Yields until the user dismisses the notice, so the next attempt only starts
                // after that.
                yield return PopupContestMessage.ShowMessageModal(message, button);
            }
            else if(error.IsError())
            {
                yield return PopupContestMessage.ShowMessageModal("¡Oh, no! ¡Lo sentimos, no se ha podido enviar tu información!", "Aceptar");
            }
        }
        while(error.IsConnectionError());
        
        //callback:
        if (onReturn != null) {
            onReturn(error);
        }        
    }
}
