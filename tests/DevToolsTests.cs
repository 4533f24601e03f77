/*
 * Boots the player with settings that enable the in-app auto test runner or add developer
 * components, then checks what those components do to scenes, the database and the log. TestBuild
 * turns on PrepareForAUTest and the runner's RunAllOnStart flag; BootToProfiles waits for the
 * profile menu before a test starts. The Scenes helpers add components to the running scene and
 * read or set their non-public fields by name, so the tests depend on those field names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The in-app test runner (AUTInterface) and the developer aids (MinorTests, Preload, ResourcePreload, WSTest).</summary>
public class DevToolsTests
{
    static void BootToProfiles(Install install, string settings = null)
    {
        // With no settings given, the default settings are used.
        GamePlayer.Boot(install.DataPath, settings ?? Settings.With());
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 600));
    }

    /// <summary>A test build: AUTInterface in 01_Logo.</summary>
    static string TestBuild(bool runAllOnStart, bool unplugged = true, string serverUrl = null)
    {
        return Settings.With(unplugged: unplugged, serverUrl: serverUrl, change: s =>
        {
            // Edits the settings JSON: test preparation in AppConfig and a section for the runner.
            s["AppConfig"]["PrepareForAUTest"] = true;
            s["AUTInterface"] = new System.Text.Json.Nodes.JsonObject { ["RunAllOnStart"] = runAllOnStart };
        });
    }

    [Fact]
    public void TheRunnerStartsWithTheAppRunsTheProvidersTestsInTurnAndStopsAtTheFirstThatIsNotCorrect()
    {
        using var install = new Install();
        var errors = new List<string>();
        Application.LogCallback log = (message, trace, type) => { if (type == LogType.Error) errors.Add(message); };
        // Errors may be logged off the main thread, so the threaded callback is used; the finally
        // block removes it so later tests do not add to this list.
        Application.logMessageReceivedThreaded += log;
        try
        {
            // Plugged in (the suite picks the online mode in the form), with the web service out of reach.
            GamePlayer.Boot(install.DataPath, TestBuild(true, false, "http://127.0.0.1:9/"));
            AUTInterface runner = null;
            // Polls until the runner exists, has loaded its groups and is no longer running, which
            // means the start-up run has finished.
            Assert.True(GamePlayer.RunUntil(() => (runner = UnityEngine.Object.FindObjectOfType<AUTInterface>()) != null
                && runner.AUTestGroups != null && !runner.IsRunningAUTest, 1500));

            var group = Assert.Single(runner.AUTestGroups);
            Assert.Equal(typeof(UTProviders.UTMinionProvider), group.V1);
            // The group holds a null test, which the filter below skips.
            Assert.Null(group.V2[1]);
            // Only tests that ran report a result other than None: three pass, and the run stops
            // after CreateProfile fails.
            Assert.Equal(new[] { "InitAppNoUpdate:Correct", "EnterCreateProfile:Correct", "WaitTime1:Correct", "CreateProfile:Incorrect" },
                group.V2.Where(t => t != null && t.Result != AUTResult.None).Select(t => t.Name + ":" + t.Result));
            Assert.Equal("M_04_CreateUser", SceneManager.GetActiveScene().name);
            // Each screenshot (the start's, the online form's) takes the tool's not-authorized path.
            Assert.Equal(2, errors.Count(e => e.Contains("GoogleDriveScreenshotUploadTool: Las credenciales no son adecuadas")));
        }
        finally
        {
            Application.logMessageReceivedThreaded -= log;
        }
    }

    [Fact]
    public void AFlowLoopEndsAtTheFirstStepThatIsNotCorrectAndASecondRunIsRefusedMeanwhile()
    {
        using var install = new Install();
        BootToProfiles(install, TestBuild(false));
        var runner = UnityEngine.Object.FindObjectOfType<AUTInterface>();
        // Three steps repeated three times by the loop.
        var flow = new Func<Action<AUTResult>, System.Collections.IEnumerator>[]
            { UTProviders.UTMinionProvider.WaitTime1, UTProfiles.Create.EnterCreateProfile, UTProviders.UTMinionProvider.WaitTime1 };
        var loop = new AUTest("loop", done => UTFlowController.LoopAUTest(done, flow, 3)) { Active = true };
        var groups = new List<Tuple<Type, AUTest[]>> { new Tuple<Type, AUTest[]>(typeof(UTFlowController), new[] { loop }) };
        float start = Time.time;

        runner.AsyncRunAutoUnitTest(groups);
        // A second call while the first run is going on is refused: AUTestGroups stays the first
        // list.
        runner.AsyncRunAutoUnitTest(new List<Tuple<Type, AUTest[]>>());
        Assert.Same(groups, runner.AUTestGroups);
        Assert.True(GamePlayer.RunUntil(() => !runner.IsRunningAUTest, 600));

        // Round one leaves the profile menu; round two's EnterCreateProfile finds itself elsewhere.
        Assert.Equal(AUTResult.Incomplete, loop.Result);
        // The loop ran for between 3 and 4 seconds of game time.
        Assert.InRange(Time.time - start, 3f, 4f);
        Assert.Equal("M_04_CreateUser", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MinorTestsBesideTheSessionTrackerGeneratesRowsOnePerFixedUpdateAndInsertsThemInOneCall()
    {
        using var install = new Install();
        BootToProfiles(install);
        var dao = new DRAVIVIA.DaoAssignment_x_profile();
        int before = dao.dbo_Count();

        var tests = GameObject.Find("SessionTracker").AddComponent<MinorTests>();
        // Sets the component's row count before its first fixed update.
        Scenes.Set(tests, "Ammount_Registry_To_Create", 5);
        GamePlayer.RunUntil(() => false, 5);
        Assert.Equal(before, dao.dbo_Count());   // one row per fixed update: nothing inserted before the fifth is made
        GamePlayer.RunUntil(() => false, 2);

        // Only the rows added after the count taken at the start.
        var rows = dao.dbo_Select_All().Skip(before).ToList();
        Assert.Equal(5, rows.Count);
        Assert.All(rows, row => { Assert.InRange(row.id_assignment, 1, 500); Assert.InRange(row.id_profile, 1, 10); Assert.InRange(row.completed, 0, 100); });
    }

    [Fact]
    public void PreloadHoldsTheLoadAtNinetyPercentThenActivatesItAndResourcePreloadLoadsAtOnce()
    {
        using var install = new Install();
        BootToProfiles(install);
        var preload = Scenes.Add<Preload>("Preload", Scenes.Canvas().transform);
        var text = Scenes.Get<UnityEngine.UI.Text>(preload, "_textComponent");

        // The click starts the async load of the Preload scene.
        preload.OnClick();
        GamePlayer.RunUntil(() => false, 10);
        var load = Scenes.Get<AsyncOperation>(preload, "_async");
        preload.OnClick();   // a second click starts no second load
        Assert.Same(load, Scenes.Get<AsyncOperation>(preload, "_async"));
        // The load holds at 0.9 and does not finish while the current scene stays active.
        Assert.Equal(0.9f, load.progress);
        Assert.False(load.isDone);
        Assert.Equal("Progress: 0", text.text);
        Assert.Equal("M_03a_ProfilePlaystore", SceneManager.GetActiveScene().name);

        // Within 120 the load is activated and the Preload scene becomes active.
        Assert.True(GamePlayer.RunUntilScene("Preload", 120));
        Assert.True(load.isDone);

        // Return loads SceneA directly, with no held progress.
        Scenes.Add<ResourcePreload>("ResourcePreload").Return();
        Assert.True(GamePlayer.RunUntilScene("SceneA", 5));
    }

    [Fact]
    public void WSTestIsPlacedWithItsInspectorValuesAndDoesNothing()
    {
        using var install = new Install();
        // The settings supply WSTest's inspector values.
        BootToProfiles(install, Settings.With(change: s => s["WSTest"] = new System.Text.Json.Nodes.JsonObject { ["ClassroomCode"] = "MAT5A", ["GetClassroom"] = true }));
        var ws = Scenes.Add<WSTest>("WSTest");
        GamePlayer.RunUntil(() => false, 60);
        // After 60 the component is still enabled, keeps its configured code and has not changed
        // the scene.
        Assert.True(ws != null && ws.isActiveAndEnabled);
        Assert.Equal("MAT5A", Scenes.Get<string>(ws, "ClassroomCode"));
        Assert.Equal("M_03a_ProfilePlaystore", SceneManager.GetActiveScene().name);
    }
}
