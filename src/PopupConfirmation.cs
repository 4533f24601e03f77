/*
 * Yes/no confirmation popup held in one static instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupConfirmation : BasePopup
{
    public static PopupConfirmation StaticInstance;

    public static bool Exists 
    {
        get { return StaticInstance != null; }
    }

    public static bool IsShow {
        get { return Exists && StaticInstance.isActiveAndEnabled; }
    }

    /// <summary>
    /// An instance placed in the scene registers itself and starts hidden until ShowMessage
    /// activates it.
    /// </summary>
    void Awake() {
        StaticInstance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the popup from its prefab only when no instance is registered. The handler is added
    /// for this showing only, since BasePopup clears Result once an answer is given.
    /// </summary>
    public static void ShowMessage(GameObject canvas, string message, EventHandler<ResultEventArgs> onResult)
    {
        if (!Exists)
            StaticInstance = Instantiate(PrefabLib.Popups.PopupConfirmation).GetComponent<PopupConfirmation>();
            
        StaticInstance.Result += onResult;
        StaticInstance.ShowMessage(canvas, message);
    }
}
