/*
 * Drives the booted game player through real scene changes and checks several things: background
 * music follows each scene and the sound toggle, picking an enemy plays its video before the
 * channeling scene, the screen size sets ProjectValues.AspectRatio and the layout pieces that
 * depend on it, analytics events are written to a log file, and debug helpers prepare the session
 * for scenes opened directly. Start boots and waits for the profile menu. Run pumps a game
 * coroutine until it ends, LogIn stores profile 41 and logs it in, and Open fires a transition and
 * waits for the scene. Tests that log in call LogOut at their end, because the session lives in
 * statics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneHelpersTests
{
    /// <summary>
    /// LOCAL_ACCOUNTS, the default of Settings.With, lands on this profile menu, and every test
    /// here starts from it.
    /// </summary>
    const string MENU = "M_03a_ProfilePlaystore";

    /// <summary>
    /// Asserts that the menu is reached, so a failed boot stops the test here rather than later on
    /// a missing object.
    /// </summary>
    static void Start(Install install, string settings = null)
    {
        GamePlayer.Boot(install.DataPath, settings ?? Settings.With());
        Assert.True(GamePlayer.RunUntilScene(MENU, 600));
    }

    /// <summary>Runs one of the game's coroutines to its end on a persistent object, as its callers do.</summary>
    static void Run(IEnumerator routine)
    {
        // Set only once the routine has fully run, because Then calls its action after the inner
        // yield returns.
        bool done = false;
        // Hosted on the persistent BackgroundMusic object so the coroutine keeps running through
        // any scene load that LogIn or LogOut starts.
        BackgroundMusic.StaticInstance.StartCoroutine(Then(routine, () => done = true));
        Assert.True(GamePlayer.RunUntil(() => done, 600));
    }

    /// <summary>
    /// Yielding the inner IEnumerator runs it as a nested coroutine and resumes only after it ends,
    /// then calls next.
    /// </summary>
    static IEnumerator Then(IEnumerator routine, Action next)
    {
        yield return routine;
        next();
    }

    /// <summary>A local profile in the store, logged in as the profile list does.</summary>
    static void LogIn()
    {
        // Written straight through the DAO as a local profile (is_local = 1); id 41 is the one the
        // enemy row and the analytics log line in the tests below refer to.
        new DaoProfile().dbo_Insert(new Profile_BE { id = 41, name = "Eva", nickname = "eva", grade = "5-6", gender = "F", is_local = 1 });
        // Reads the row back so LogIn gets the stored record; the null second argument means no
        // follow-up action, unlike TrainingTests, which passes one that opens the main menu.
        Run(ComSessionValues.LogIn(new DaoProfile().dbo_Select(41), null));
    }

    /// <summary>
    /// Runs the transition, waits up to 60 for the scene, then lets 3 more player updates pass (the
    /// predicate is never true) so the new scene's start-up code has run before the caller asserts;
    /// it returns only whether the scene opened.
    /// </summary>
    static bool Open(string scene, Action go)
    {
        go();
        bool opened = GamePlayer.RunUntilScene(scene, 60);
        GamePlayer.RunUntil(() => false, 3);
        return opened;
    }

    /// <summary>
    /// Reads the private _audioComponent of the persistent music object, so the checks see the
    /// source that actually plays.
    /// </summary>
    static AudioSource Music()
    {
        return Scenes.Get<AudioSource>(BackgroundMusic.StaticInstance, "_audioComponent");
    }

    /// <summary>
    /// The main menu keeps the menu track, the toggle stops it and plays an effect, the training
    /// scene swaps the clip but stays silent, and back on the main menu the toggle still reads off
    /// until it is pressed again.
    /// </summary>
    [Fact]
    public void EachSceneAsksForItsTrackAndTheSoundToggleMutesTheMusicAcrossScenes()
    {
        using var install = new Install();
        Start(install);
        try
        {
            // The clip can be assigned a few updates after the menu opens, so the test waits for
            // it.
            Assert.True(GamePlayer.RunUntil(() => Music().clip != null, 5));
            AudioClip menuTrack = Music().clip;
            Assert.Equal("Tema 1 - Menu Principal", menuTrack.name);
            Assert.True(Music().isPlaying);

            LogIn();
            Assert.True(Open("M_06_AppMenu", () => ComSceneSwitch.GoMainMenuScene()));
            // Assert.Same checks that the main menu asked for the same track and the clip object
            // was not replaced.
            Assert.Same(menuTrack, Music().clip);
            var toggle = UnityEngine.Object.FindObjectOfType<ButtonToggleSound>();
            toggle.GetComponent<Button>().onClick.Invoke();
            Assert.False(Music().isPlaying);
            Assert.False(toggle.ToggleMusic);
            // Pressing the toggle also plays an effect through PersistentSFX's own source,
            // separate from the music source.
            var sfx = Scenes.Get<AudioSource>(PersistentSFX.StaticInstance, "_refAudioSource");
            Assert.Equal("INT 02", sfx.clip.name);
            Assert.True(sfx.isPlaying);

            Assert.True(Open("M_07_Training", UnityEngine.Object.FindObjectOfType<AppMenuManager>().ButtonTraining_Click));
            Assert.Equal("Tema 2 - Entrenamiento y Canalizacion", Music().clip.name);
            // The scene's new track is assigned even while muted, but it is not played.
            Assert.False(Music().isPlaying);

            Assert.True(Open("M_06_AppMenu", () => ComSceneSwitch.GoMainMenuScene()));
            // A fresh toggle from the reloaded scene must read the muted state rather than start
            // as on.
            toggle = UnityEngine.Object.FindObjectOfType<ButtonToggleSound>();
            Assert.False(toggle.ToggleMusic);
            toggle.GetComponent<Button>().onClick.Invoke();
            Assert.Same(menuTrack, Music().clip);
            Assert.True(Music().isPlaying);
        }
        finally
        {
            // AllowBackgroundMusic is static and outlives this test, so it is set back to true
            // even when an assertion above fails.
            BackgroundMusic.AllowBackgroundMusic = true;
            Run(ComSessionValues.LogOut());
        }
    }

    /// <summary>
    /// Builds the action for Open: the button is looked up by object name only when the action
    /// runs, after the previous scene is in place, and a button that is not interactable fails the
    /// test instead of being clicked.
    /// </summary>
    static Action Press(string button)
    {
        return () =>
        {
            var pressed = GameObject.Find(button).GetComponent<Button>();
            Assert.True(pressed.interactable);
            pressed.onClick.Invoke();
        };
    }

    [Fact]
    public void TheChosenEnemysVideoPlaysAndThenItsQuizOpens()
    {
        using var install = new Install();
        Start(install);
        // Written before LogIn, keyed only by id_profile 41, before the profile row itself exists.
        new DaoEnemies_defeated().dbo_Insert(new Enemies_defeated_BE { id_profile = 41, id_enemy = (int)GameConstants.EnumEnemies.T_HAYDEN, counter_defeats = 1 });
        LogIn();
        try
        {
            Assert.True(Open("M_06_AppMenu", () => ComSceneSwitch.GoMainMenuScene()));
            Assert.True(Open("M_sc_Menu_game", UnityEngine.Object.FindObjectOfType<AppMenuManager>().ButtonAventure_Click));
            Assert.Equal("Tema 3 - Aventura", Music().clip.name);
            Assert.True(Open("sc_SelectEnemy_game", Press("BtnDuel")));
            // The enemy selection screen plays no movie; the list is checked again after an enemy
            // is chosen.
            Assert.Empty(EngineHost.PlayedMovies);

            // Each enemy button is named "BtnEnemy" followed by the enemy's enum number.
            Assert.True(Open("sc_Canalization_game", Press("BtnEnemy" + (int)GameConstants.EnumEnemies.AMUNET_SIRA)));
            Assert.Contains("scene Video", GamePlayer.Shown);
            // The Video scene plays the chosen enemy's movie before the channeling scene opens,
            // and EngineHost records exactly that one path.
            Assert.Equal(new[] { "AndroidVideos/Amunet_AF.mp4" }, EngineHost.PlayedMovies);
            Assert.Equal("Tema 2 - Entrenamiento y Canalizacion", Music().clip.name);
        }
        finally
        {
            Run(ComSessionValues.LogOut());
        }
    }

    [Fact]
    public void TheScreenSizeSetsTheAspectRatioThatSpritesAndLayoutsFollow()
    {
        using var install = new Install();
        // Set before Start so the boot computes the ratio from a 1080x1920 screen; the assertion
        // shows that this portrait size counts as _16_9.
        EngineHost.ScreenWidth = 1080;
        EngineHost.ScreenHeight = 1920;
        try
        {
            Start(install);
            Assert.Equal(EnumAspectRatios._16_9, ProjectValues.AspectRatio);
            Assert.EndsWith("/16_9/", SpriteLib.Game.AspectRatioAssetPath);

            // Layout pieces as a scene holds them: each keeps its own ratio's variant.
            var wide = Scenes.Add<ResolutionSpecificGO>("Wide", null, r => Scenes.Set(r, "_aspectRatio", EnumAspectRatios._16_9));
            // ResolutionSpecificGO keeps its object only when _aspectRatio matches the current
            // ratio, so under 16:9 the 4:3 one is destroyed and square compares equal to null
            // through Unity's overloaded equality.
            var square = Scenes.Add<ResolutionSpecificGO>("Square", null, r => Scenes.Set(r, "_aspectRatio", EnumAspectRatios._4_3));
            var reference = new GameObject("Ref16_9").GetComponent<RectTransform>();
            reference.sizeDelta = new Vector2(1920, 1080);
            // AutoResizeRectTransform takes its size from the reference given for the current
            // ratio, so the panel ends up at 1920x1080.
            var panel = Scenes.Add<AutoResizeRectTransform>("Panel", null, a => Scenes.Set(a, "rt_16_9", reference));
            // Two updates let the added components run their start-up code before the checks.
            GamePlayer.RunUntil(() => false, 2);
            Assert.True(wide != null);
            Assert.True(square == null);
            Assert.Equal(new Vector2(1920, 1080), panel.GetComponent<RectTransform>().sizeDelta);

            // Listed sizes, ranges, 5:4 and 3:2 played as 4:3, and a size nothing matches played as 16:9.
            foreach (var (w, h, ratio) in new[] { (1280, 800, EnumAspectRatios._16_10), (2048, 1536, EnumAspectRatios._4_3), (1024, 600, EnumAspectRatios._128_75),
                (1280, 1024, EnumAspectRatios._4_3), (1600, 1000, EnumAspectRatios._16_10), (960, 640, EnumAspectRatios._4_3), (800, 480, EnumAspectRatios._5_3), (2400, 1080, EnumAspectRatios._16_9) })
            {
                // Each case adds a new AspectRatioValueInit, which recomputes
                // ProjectValues.AspectRatio from the screen size when it starts; for example,
                // 1600x1000 gives _16_10 through a range and 1280x1024 (5:4) gives _4_3.
                EngineHost.ScreenWidth = w;
                EngineHost.ScreenHeight = h;
                Scenes.Add<AspectRatioValueInit>("AspectRatioValueInit");
                GamePlayer.RunUntil(() => false, 1);
                // The message names the size and the ratio it produced, so a failing case in the
                // loop can be identified.
                Assert.True(ratio == ProjectValues.AspectRatio, w + "x" + h + " gave " + ProjectValues.AspectRatio);
            }
        }
        finally
        {
            // The screen size is static in EngineHost, so it is set back to 1280x800, which the
            // cases above show plays as _16_10.
            EngineHost.ScreenWidth = 1280;
            EngineHost.ScreenHeight = 800;
        }
    }

    [Fact]
    public void WithAnalyticsOnTheProfileAndContestEventsGoToTheLogFile()
    {
        using var install = new Install();
        // The change callback edits the parsed settings after the defaults are applied, here
        // turning on ActivateZalnoRexs.
        GamePlayer.Boot(install.DataPath, Settings.With(change: s => s["AppConfig"]["ActivateZalnoRexs"] = true));
        Assert.True(GamePlayer.RunUntilScene(MENU, 600));
        LogIn();
        // Called directly, without opening any contest scene.
        ComSessionValues.ComContestValues.StartContestAdventure();
        // LogOut writes the last event, so the file is read only after it.
        Run(ComSessionValues.LogOut());

        // Single: the install folder holds exactly one ZalnoRexs log for this run.
        string log = Directory.GetFiles(install.DataPath, "ZalnoRexs*.txt").Single();
        Assert.Matches(@"^ZalnoRexs\d{14}\.txt$", Path.GetFileName(log));
        var lines = File.ReadAllLines(log);
        Assert.Equal("== ZalnoRexs ==", lines[0]);
        Assert.Contains("Aplicación iniciada, DeviceModel=", lines[1]);
        Assert.Contains(lines, l => l.EndsWith("Iniciada sesión con perfil, id=41 name=Eva"));
        // Both contest lines are expected, even though StartContestAdventure is the only contest
        // call made between login and logout.
        Assert.Contains(lines, l => l.EndsWith("Finalizada sección tomos de concurso"));
        Assert.Contains(lines, l => l.EndsWith("Iniciada sección aventura de concurso"));
        // The last line is a timestamp, a comma and the logout event, so nothing is logged after
        // LogOut.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d, Cerrada sesión del perfil actual$", lines.Last());
    }

    /// <summary>Opens a scene directly, as the editor does, with a debug helper placed among its roots.</summary>
    static void OpenWith<T>(string scene, Action<T> init) where T : Component
    {
        // Adds the helper as each scene loads, so it sits among the loaded scene's roots as if it
        // had been saved there, and init sets its fields.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> place = (s, m) => Scenes.Add<T>(typeof(T).Name, null, init);
        // The handler stays attached only for this load; the finally removes it, so later loads
        // get no helper even if the wait fails.
        SceneManager.sceneLoaded += place;
        try
        {
            SceneManager.LoadScene(scene);
            Assert.True(GamePlayer.RunUntilScene(scene, 5));
        }
        finally
        {
            SceneManager.sceneLoaded -= place;
        }
        // Ten updates let the helper and the scene's own start-up code apply their session values.
        GamePlayer.RunUntil(() => false, 10);
    }

    /// <summary>
    /// DebugTraining sets the grade, DebugExercise loads assignment 2 with its subject and
    /// exercises, and DebugBoard sets a debug profile, enemy and channeling points; any error or
    /// exception logged in the meantime fails the test.
    /// </summary>
    [Fact]
    public void TheDebugHelpersSetTheSessionSoTheirScenesRunOpenedDirectly()
    {
        using var install = new Install();
        Start(install);
        var errors = new List<string>();
        // The threaded event is used so that errors logged off the main thread are caught too.
        Application.LogCallback onLog = (condition, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(condition); };
        Application.logMessageReceivedThreaded += onLog;
        try
        {
            OpenWith<DebugTraining>("M_07_Training", d => d._gradeId = 1);
            Assert.Equal("1-2", SessionValues.CurrentUserInfo.Profile.grade);
            Assert.True(ProjectValues.AllowDebugging);
            Assert.True(GameObject.Find("Grades").transform.childCount > 0);

            ComTrainingValues.SetListExercises(null);   // a scene opened directly has no exercise list yet
            OpenWith<DebugExercise>("M_09_Exercise", d => d._asgmID = 2);
            Assert.Equal(2, TrainingValues.CurrentAssignment.id);
            Assert.Equal(7, TrainingValues.CurrentSubject.id);
            Assert.Equal(3, TrainingValues.Exercises.Count);

            OpenWith<DebugBoard>("sc_Board_game", d =>
            {
                Scenes.Set(d, "_testing", true);
                Scenes.Set(d, "_name", "Test");
                Scenes.Set(d, "_deckList", new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
                Scenes.Set(d, "_currentEnemy", GameConstants.EnumEnemies.AMUNET_SIRA);
                Scenes.Set(d, "_channelingPoints", 4);
            });
            // DebugBoard runs the board with a profile id of -1.
            Assert.Equal(-1, SessionValues.CurrentUserInfo.Profile.id);
            Assert.Equal(GameConstants.EnumEnemies.AMUNET_SIRA, GameValues.CurrentEnemy);
            Assert.Equal(4, GameValues.ChannelingPoints);
            Assert.True(GameValues.IsPlayingInDebug);
            Assert.Empty(errors);
        }
        finally
        {
            // Unhooks the log handler and clears the static debug-play flag, so later tests start
            // outside debug play.
            Application.logMessageReceivedThreaded -= onLog;
            CommandInitGameValues.SetPlayingInDebug(false);
            Run(ComSessionValues.LogOut());
        }
    }
}
