// The scene pieces of no single part: each scene's music (LoadBGM; the contest board's LoadBGMGame), added to
// the roots that the scene's own part creates (or alone where no part has the scene).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterOthers(Dictionary<string, Action> scenes)
    {
        foreach (var scene in new[] { "M_03a_ProfilePlaystore", "M_03b_ProfileIxmelio", "M_04_CreateUser", "M_05_LoadExtProfile", "M_06_AppMenu",
            "M_12_Classroom_Attach", "M_13_Classroom_Welcome", "M_14_Classroom_Download", "M_15_Contest", "M_16_Contest_List", "M_17_Contest_Info" })
            Music(scenes, scene, EnumTracklist.MenuPrincipal);
        foreach (var scene in new[] { "M_07_Training", "M_08_Assignment", "M_09_Exercise", "M_10_ScoreReward", "M_11_Advice",
            "M_18_Contest_Assignment", "M_19_Contest_Exercise", "M_20_Contest_Reward" })
            Music(scenes, scene, EnumTracklist.EntrenamientoCanalizacion);
        foreach (var scene in new[] { "M_sc_Menu_game", "sc_SelectEnemy_game", "sc_EditDeck_game", "sc_Contest_EditDeck" })
            Music(scenes, scene, EnumTracklist.Aventura);
        AddRoot<LoadBGMGame>(scenes, "sc_Contest_GameBoard");
    }

    /// <summary>The scene's LoadBGM asking for its track.</summary>
    static void Music(Dictionary<string, Action> scenes, string scene, EnumTracklist track)
    {
        AddRoot<LoadBGM>(scenes, scene, l => Set(l, "_trackToLoad", track));
    }

    /// <summary>
    /// After the roots of the scene's own part, an object holding T, unless those roots already hold one.
    /// </summary>
    static void AddRoot<T>(Dictionary<string, Action> scenes, string scene, Action<T> init = null) where T : Component
    {
        Action roots;
        scenes.TryGetValue(scene, out roots);
        scenes[scene] = () =>
        {
            if (roots != null) roots();
            if (UnityEngine.Object.FindObjectOfType<T>() == null) Add<T>(typeof(T).Name, null, init);
        };
    }
}
