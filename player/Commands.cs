// The person at the device: console commands that tap, type and toggle what the scene shows, through the same
// Button.onClick, InputField.text and Toggle.isOn that a touch screen reaches, and the screen they see after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Frames in which the screen must stay the same before it counts as settled.</summary>
    const int QUIET_FRAMES = 45;

    /// <summary>
    /// Reads commands, one a line, until quit or the end of the input, printing the screen after each; the
    /// person answers the popups, none is pressed on its own.
    /// </summary>
    public static void Play(TextReader input, TextWriter output)
    {
        GamePlayer.AnswerPopups = false;
        Settle();
        output.Write(Screen());
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            string error = Run(words);
            output.Write(error != null ? error + "\n" : Screen());
        }
    }

    /// <summary>Carries out one command; the line to print when it changes nothing.</summary>
    static string Run(string[] words)
    {
        int number;
        string name = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        switch (words[0])
        {
            case "show":
                return null;
            case "wait":
                if (!int.TryParse(name, out number)) return "wait needs a number of frames";
                GamePlayer.RunUntil(() => false, number);
                return null;
            case "press":
                // A name may hold spaces (a card's); a number after it picks one of the same-named.
                int index = 1, space = name == null ? -1 : name.LastIndexOf(' ');
                var buttons = name == null ? new List<Button>() : Matching(name);
                if (buttons.Count == 0 && space > 0 && int.TryParse(name.Substring(space + 1), out index))
                    buttons = Matching(name.Substring(0, space));
                if (index < 1 || index > buttons.Count) return "no button " + name;
                if (!buttons[index - 1].interactable) return name + " is not interactable";
                buttons[index - 1].onClick.Invoke();
                break;
            case "type":
                var field = Reachable<InputField>().FirstOrDefault(f => f.gameObject.name == words.ElementAtOrDefault(1));
                if (field == null) return "no input field " + words.ElementAtOrDefault(1);
                field.text = words.Length > 2 ? words[2] : "";
                break;
            case "toggle":
                var toggle = Reachable<Toggle>().FirstOrDefault(t => t.gameObject.name == name);
                if (toggle == null) return "no toggle " + name;
                toggle.isOn = !toggle.isOn;
                break;
            default:
                return "unknown command " + words[0] + " (press, type, toggle, wait, show, quit)";
        }
        Settle();
        return null;
    }

    /// <summary>Runs frames until the screen has stayed the same for a while, the program quits, or a minute of play passes.</summary>
    static void Settle()
    {
        string last = null;
        int quiet = 0;
        GamePlayer.RunUntil(() =>
        {
            string now = Layout();
            quiet = now == last ? quiet + 1 : 0;
            last = now;
            return quiet >= QUIET_FRAMES;
        }, 1800);
    }

    /// <summary>Active buttons whose path is the name or ends with it, else the only one under an object of that path.</summary>
    static List<Button> Matching(string name)
    {
        var buttons = Reachable<Button>();
        var named = buttons.Where(b => Is(Path(b.transform), name)).ToList();
        if (named.Count > 0) return named;
        var under = buttons.Where(b => Ancestors(b.transform.parent).Any(t => Is(Path(t), name))).ToList();
        return under.Count == 1 ? under : new List<Button>();
    }

    static bool Is(string path, string name)
    {
        return path == name || path.EndsWith("/" + name, StringComparison.Ordinal);
    }

    /// <summary>What the screen holds, without its texts: it settles while a countdown still runs.</summary>
    static string Layout()
    {
        return SceneManager.GetActiveScene().name + string.Concat(Active<Selectable>().Select(s => Path(s.transform) + s.interactable))
            + string.Concat(GamePlayer.OpenPopups().Select(p => p.Message));
    }

    /// <summary>The screen as a person sees it: scene, buttons, fields, toggles, texts and open popups.</summary>
    static string Screen()
    {
        var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        var popups = GamePlayer.OpenPopups();
        var buttons = Active<Button>().Where(Uncovered).ToList();
        foreach (var button in buttons.Where(b => !popups.Any(p => Ancestors(b.transform).Contains(p.transform))))
        {
            var same = buttons.Where(b => b.gameObject.name == button.gameObject.name).ToList();
            // A card shows where it lies: it keeps the hand's container on the field and in the graveyard.
            var card = button.GetComponent<Info>();
            string place = card != null ? card.Owner + " " + card.CardLocation : button.transform.parent != null ? button.transform.parent.gameObject.name : null;
            string label = button.gameObject.name + (same.Count > 1 ? " " + (same.IndexOf(button) + 1) + " (" + Path(button.transform) + ")" : "")
                + (place != null && (same.Count == 1 || card != null) ? " in " + place : "");
            string shows = string.Join(" | ", button.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)));
            text.Append("  button " + label + (shows.Length > 0 ? " \"" + shows + "\"" : "") + (button.interactable ? "" : " (not interactable)") + "\n");
        }
        foreach (var field in Active<InputField>())
            text.Append("  input " + field.gameObject.name + " \"" + field.text + "\"\n");
        foreach (var toggle in Active<Toggle>())
            text.Append("  toggle " + toggle.gameObject.name + (toggle.isOn ? " on" : " off") + "\n");
        foreach (var shown in Active<Text>().Where(t => !string.IsNullOrEmpty(t.text)
            && !Ancestors(t.transform).Any(a => a.GetComponent<Selectable>() != null || a.GetComponent<BasePopup>() != null)))
            text.Append("  text " + shown.gameObject.name + " \"" + shown.text + "\"\n");
        foreach (var popup in popups)
            text.Append("  popup \"" + popup.Message + "\" [" + string.Join(", ", GamePlayer.Buttons(popup)) + "]\n");
        return text.ToString();
    }

    static List<T> Active<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToList();
    }

    /// <summary>What a tap reaches: an open popup covers the screen behind it.</summary>
    static List<T> Reachable<T>() where T : Component
    {
        var popups = GamePlayer.OpenPopups();
        return Active<T>().Where(c => Uncovered(c) && (popups.Count == 0 || popups.Any(p => Ancestors(c.transform).Contains(p.transform)))).ToList();
    }

    /// <summary>A deck is a pile: of its cards a tap reaches only the top one, its container's last child.</summary>
    static bool Uncovered(Component c)
    {
        var card = c.GetComponent<Info>();
        var pile = c.transform.parent;
        return card == null || card.CardLocation != Info.Location.Deck || pile.GetChild(pile.childCount - 1) == c.transform;
    }

    static IEnumerable<Transform> Ancestors(Transform transform)
    {
        for (; transform != null; transform = transform.parent) yield return transform;
    }

    static string Path(Transform transform)
    {
        return string.Join("/", Ancestors(transform).Reverse().Select(t => t.gameObject.name));
    }
}
