/*
 * Generic singleton layer over BasePopup for popups built from a prefab. The first show call
 * instantiates the prefab and keeps the component as the static Instance; later calls reuse it. An
 * optional postInstance callback configures the instance before it is shown, and an optional
 * result callback is wrapped as a one-shot Result handler. The modal variant is a coroutine that
 * yields until that result arrives.
 */
using System;
using UnityEngine;
using System.Collections;

public abstract class CustomBasePopup<T> : BasePopup where T : BasePopup
{
    //Nota: para que esto funcione correctamente cada clase hija debe cerear su propio Instance
    // Estos metodos son estáticos

    // 2 estilos porque algunos son estáticos. La solución es crear los 2 tipos específicos en la clase hija

    private static readonly string CN = OMUtilities.DebugClassNameLabel<T>(0, null);

    /// <summary>
    /// Because the class is generic, each closed type T gets its own static Instance, so different
    /// popup types never share one.
    /// </summary>
    public static T Instance;


    public static bool Exists 
    {
        get { return Instance != null; }
    }

    /// <summary>
    /// postInstance runs before the message is shown, so any fields it sets are already visible
    /// when the popup appears.
    /// </summary>
    public static void ShowMessage(GameObject canvas, GameObject prefab, string message, Action<T> postInstance = null, Action<DialogResult> onResult = null)
    {
        if (!Exists)
            Instance = Instantiate(prefab).GetComponent<T>();

        if (postInstance != null)
            postInstance(Instance);

        if (onResult != null)
            Instance.Result += delegate(object s, ResultEventArgs e)
                               {
                                   onResult(e.Answer);
                               };

        Instance.ShowMessage(canvas, message);
    }

    /// <summary>
    /// Uses the first active Canvas that FindObjectOfType returns as the parent.
    /// </summary>
    public static void ShowMessage(GameObject prefab, string message, Action<T> postInstance = null, Action<DialogResult> onResult = null)
    {
        ShowMessage(FindObjectOfType<Canvas>().gameObject, prefab, message, postInstance, onResult);
    }

    /// <summary>
    /// Coroutine: a caller that yields on it resumes only after the user answers, because only the
    /// answer sets finished.
    /// </summary>
    public static IEnumerator ShowMessageModal(GameObject prefab, string message, Action<T> postInstance = null, Action<DialogResult> onResult = null)
    {
        if(ProjectValues.AllowDebugging)
            Debug.Log(CN + "ShowMessageModal");
        
        bool finished = false;

        ShowMessage(prefab, message, postInstance, delegate(DialogResult x){
            finished = true;
            if(onResult != null)
                onResult(x);
        });

        yield return new WaitUntil(() => finished);
    }
}
