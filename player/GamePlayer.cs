// The host's part of the Unity player (Unity itself is not rebuilt): it boots the first scene with the
// settings file, creates each loaded scene's root objects (Scenes), serves the prefabs (Prefabs), runs
// frames and answers the popups the way a person would press their buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GamePlayer
{
    public const string FIRST_SCENE = "01_Logo";

    static bool _hooked;
    static readonly HashSet<(BasePopup popup, string message)> _answered = new HashSet<(BasePopup, string)>();

    /// <summary>The settings file's values: one object per component whose inspector values it gives.</summary>
    public static JsonElement Settings { get; private set; }

    /// <summary>Buttons to press on the next popups that offer them (Agree, Cancel, Close, CloseApp).</summary>
    public static readonly Queue<string> Answers = new Queue<string>();

    /// <summary>When false, popups are left for the caller (or the person typing) to answer.</summary>
    public static bool AnswerPopups = true;

    /// <summary>Reads an answer for a popup with more than one button; null leaves it open.</summary>
    public static Func<string, string[], string> AskAnswer = (message, buttons) => null;

    /// <summary>What the run showed: each scene loaded and each popup's text.</summary>
    public static readonly List<string> Shown = new List<string>();

    public static string PackagePath { get { return Path.Combine(AppContext.BaseDirectory, "package"); } }

    /// <summary>
    /// Starts the program as the device would: a fresh engine, the data folder of the install, the settings
    /// (a file's text; null reads settings.json beside the player) and the first scene.
    /// </summary>
    public static void Boot(string persistentDataPath, string settingsJson = null)
    {
        EngineHost.Reset();
        Directory.CreateDirectory(persistentDataPath);
        EngineHost.DataPath = PackagePath;
        EngineHost.PersistentDataPath = persistentDataPath;
        ResetSessionValues();
        EngineHost.ResourceFactory = Prefabs.Create;
        Settings = JsonDocument.Parse(settingsJson ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"))).RootElement;
        _answered.Clear();
        Shown.Clear();
        JsonElement player, url;
        if (Settings.TryGetProperty("Player", out player) && player.TryGetProperty("localServerURL", out url))
            SetServerAddress(persistentDataPath, url.GetString());
        if (!_hooked)
        {
            SceneManager.sceneLoaded += (scene, mode) => { Shown.Add("scene " + scene.name); Scenes.CreateRoots(scene.name); };
            _hooked = true;
        }
        SceneManager.LoadScene(FIRST_SCENE);
    }

    static Dictionary<FieldInfo, object> _initialValues;

    /// <summary>
    /// A start is a new process: the game's session, training and match values, statics that outlive
    /// EngineHost.Reset, go back to what their classes start with (an empty collection where they start with one).
    /// </summary>
    static void ResetSessionValues()
    {
        var types = new[] { typeof(SessionValues), typeof(SessionValues.ClassroomValues), typeof(SessionValues.ContestValues), typeof(TrainingValues), typeof(GameValues) };
        if (_initialValues == null)
        {
            _initialValues = new Dictionary<FieldInfo, object>();
            foreach (var type in types)
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsLiteral && !field.IsInitOnly) _initialValues[field] = field.GetValue(null);
            }
        }
        foreach (var initial in _initialValues)
            initial.Key.SetValue(null, initial.Value == null || initial.Value.GetType().IsValueType ? initial.Value : Activator.CreateInstance(initial.Value.GetType()));
    }

    /// <summary>Runs frames until done() holds, the program quits or maxFrames pass.</summary>
    public static bool RunUntil(Func<bool> done, int maxFrames = 20000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done()) return true;
            if (EngineHost.QuitRequested) return done();
            EngineHost.Frame();
            if (AnswerPopups) AnswerOpenPopups();
        }
        return done();
    }

    public static bool RunUntilScene(string sceneName, int maxFrames = 20000)
    {
        return RunUntil(() => SceneManager.GetActiveScene().name == sceneName, maxFrames);
    }

    /// <summary>The popups on screen now, with their text.</summary>
    public static List<BasePopup> OpenPopups()
    {
        return UnityEngine.Object.FindObjectsOfType<BasePopup>().Where(p => p.gameObject.activeInHierarchy).ToList();
    }

    /// <summary>The answers a popup offers: the names of its active buttons.</summary>
    public static string[] Buttons(BasePopup popup)
    {
        return popup.GetComponentsInChildren<Button>().Where(b => b.gameObject.activeInHierarchy).Select(b => b.gameObject.name).ToArray();
    }

    /// <summary>Presses a popup's button as a person would; false when it does not offer it.</summary>
    public static bool Press(BasePopup popup, string answer)
    {
        var button = popup.GetComponentsInChildren<Button>().FirstOrDefault(b => b.gameObject.activeInHierarchy && b.gameObject.name == answer);
        if (button == null) return false;
        button.onClick.Invoke();
        return true;
    }

    static void AnswerOpenPopups()
    {
        // A popup shown again with a new message is a new popup.
        _answered.RemoveWhere(p => p.popup == null || !p.popup.gameObject.activeInHierarchy || p.popup.Message != p.message);
        foreach (var popup in OpenPopups())
        {
            if (_answered.Contains((popup, popup.Message))) continue;
            var buttons = Buttons(popup);
            if (buttons.Length == 0) continue;
            _answered.Add((popup, popup.Message));
            Shown.Add("popup " + popup.Message);
            // A lone Cancel stops what is under way (the server login's "Cargando..."): it is left open.
            string answer = Answers.Count > 0 && buttons.Contains(Answers.Peek()) ? Answers.Dequeue()
                : buttons.Length > 1 ? AskAnswer(popup.Message, buttons) : buttons[0] != "Cancel" ? buttons[0] : null;
            if (answer != null) Press(popup, answer);
        }
    }

    /// <summary>
    /// Points the game at a server as the hidden URL panel (UrlsMenu) does: the game-table row localServerURL
    /// of the install's store, unpacked from the package first when the install has none yet.
    /// </summary>
    static void SetServerAddress(string persistentDataPath, string url)
    {
        string store = Path.Combine(persistentDataPath, ProjectValues.DBName);
        if (!File.Exists(store)) File.Copy(Path.Combine(PackagePath, "assets", ProjectValues.DBName), store);
        using (var db = new SQLite.SQLiteConnection(store))
        {
            long now = DateTime.Now.Ticks;
            if (db.Execute("UPDATE Game_BE SET value = ?, modified = ? WHERE name = ?", url, now, "localServerURL") == 0)
                db.Execute("INSERT INTO Game_BE (id, deleted, created, modified, name, value) SELECT COUNT(*) + 1, 0, ?, ?, ?, ? FROM Game_BE", now, now, "localServerURL", url);
        }
    }

    /// <summary>Gives a component the inspector values that the settings file holds for its class.</summary>
    public static void ApplySettings(Component component)
    {
        JsonElement values;
        if (!Settings.TryGetProperty(component.GetType().Name, out values)) return;
        foreach (var value in values.EnumerateObject())
        {
            var field = component.GetType().GetField(value.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null) throw new ArgumentException("No inspector field " + value.Name + " on " + component.GetType().Name);
            field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value.Value.GetString())
                : value.Value.Deserialize(field.FieldType));
        }
    }
}
