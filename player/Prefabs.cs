// The host's prefab table (Unity prefabs are not written): for each Resources path that the code
// loads, a template whose root carries the component the code gets from it and the children it looks up,
// in their plainest working form. Buttons are named after the answer they give.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static Dictionary<string, Func<GameObject>> _table;

    // Each part of the game registers its prefabs in a file of its own (Prefabs.<Part>.cs).
    static partial void RegisterProfiles(Dictionary<string, Func<GameObject>> prefabs);
    static partial void RegisterTraining(Dictionary<string, Func<GameObject>> prefabs);
    static partial void RegisterClassrooms(Dictionary<string, Func<GameObject>> prefabs);
    static partial void RegisterCardGame(Dictionary<string, Func<GameObject>> prefabs);
    static partial void RegisterDeckEditor(Dictionary<string, Func<GameObject>> prefabs);
    static partial void RegisterContests(Dictionary<string, Func<GameObject>> prefabs);
    static partial void RegisterOthers(Dictionary<string, Func<GameObject>> prefabs);

    /// <summary>The template for a Resources path, or null where the table holds none.</summary>
    public static UnityEngine.Object Create(string path, Type type)
    {
        if (_table == null)
        {
            _table = new Dictionary<string, Func<GameObject>>
            {
                { "Prefabs/Popups/PopupMessage", () => Popup<PopupMessage>("PopupMessage") },
                { "Prefabs/Popups/PopupConfirmation", () => Popup<PopupConfirmation>("PopupConfirmation", "Agree", "Cancel") },
                { "Prefabs/Popups/PopupProgress", () => Popup<PopupProgress>("PopupProgress") },
            };
            RegisterProfiles(_table);
            RegisterTraining(_table);
            RegisterClassrooms(_table);
            RegisterCardGame(_table);
            RegisterDeckEditor(_table);
            RegisterContests(_table);
            RegisterOthers(_table);
        }
        Func<GameObject> build;
        if (type != typeof(GameObject) || !_table.TryGetValue(path, out build)) return null;
        return build();
    }

    /// <summary>A template object: an asset outside every scene, whose components wake only in its copies.</summary>
    public static T Template<T>(string name) where T : Component
    {
        var go = EngineHost.NewPrefab(name);
        var component = go.AddComponent<T>();
        EngineHost.FillSerializedFields(component);
        return component;
    }

    /// <summary>
    /// A popup: its text and its answer buttons (those of its _refButtonX fields, or the given ones), each
    /// wired to the popup's own answer method.
    /// </summary>
    public static GameObject Popup<T>(string name, params string[] buttons) where T : BasePopup
    {
        var popup = Template<T>(name);
        foreach (var answer in new[] { "Agree", "Cancel", "Close", "CloseApp" })
        {
            var field = typeof(T).GetField("_refButton" + answer, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            GameObject buttonObject = field != null ? (GameObject)field.GetValue(popup) : null;
            if (buttonObject == null && Array.IndexOf(buttons, answer) < 0) continue;
            if (buttonObject == null)
            {
                buttonObject = new GameObject(answer);
                buttonObject.transform.SetParent(popup.transform, false);
            }
            buttonObject.name = answer;
            var button = buttonObject.AddComponent<Button>();
            switch (answer)
            {
                case "Agree": button.onClick.AddListener(popup.Agree); break;
                case "Cancel": button.onClick.AddListener(popup.Cancel); break;
                case "Close": button.onClick.AddListener(popup.AnswerClose); break;
                default: button.onClick.AddListener(popup.AnswerCloseApp); break;
            }
        }
        if (popup is PopupProgress)
            Scenes.Set(popup, "_refProgressBar", Child<ProgressBarManager>(popup.transform, "ProgressBar"));
        return popup.gameObject;
    }

    /// <summary>A child object holding T, its engine references blank.</summary>
    public static T Child<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        var component = go.AddComponent<T>();
        EngineHost.FillSerializedFields(component);
        return component;
    }
}
