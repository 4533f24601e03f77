using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAVIVIA;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Contests (M_15 .. M_20, the contest deck and board) against the server stand-in: Ana (40123456) logs in in
/// SERVER_LOGIN, which stores her profile token, and opens them with the main menu's contest button.
/// </summary>
public class ContestTests : IDisposable
{
    const int Ana = 40123456, Running = 11, Ended = 10;
    readonly List<string> _errors = new List<string>();

    public ContestTests()
    {
        Application.logMessageReceivedThreaded += CollectErrors;
    }

    public void Dispose()
    {
        Application.logMessageReceivedThreaded -= CollectErrors;
        GamePlayer.AnswerPopups = true;
        // The game keeps this in a static, which a new start of the program has cleared.
        ContestController.WaitForSendData = false;
        Assert.True(_errors.Count == 0, string.Join("\n", _errors));
    }

    void CollectErrors(string message, string stack, LogType type)
    {
        string scene = SceneManager.GetActiveScene().name;
        if ((type == LogType.Error || type == LogType.Exception) && scene.Contains("Contest"))
            lock (_errors) _errors.Add(scene + ": " + message);
    }

    /// <summary>The server stand-in; it takes both keys, as EncryptKey picks one before AppConfig sets the mode.</summary>
    static StandInServer Server()
    {
        var server = new StandInServer(port: 0, apiKey: "local-ixmelio-api-key");
        lock (server.Data.Sync) server.Data.ApiKeys.Add("local-playstore-api-key");
        return server;
    }

    /// <summary>Boots against the server, logs Ana in as the profile scenes do and presses the contest button.</summary>
    static void OpenContests(Install install, StandInServer server)
    {
        GamePlayer.Boot(install.DataPath, Settings.With("SERVER_LOGIN", false, server.Url));
        Assert.True(GamePlayer.RunUntilScene("M_03b_ProfileIxmelio", 3000));
        BackgroundProcess.ProcessInBackground(LogIn(Ana));
        Assert.True(GamePlayer.RunUntilScene("M_06_AppMenu", 3000));
        Assert.Equal("ptk-ana-40123456", SessionValues.CurrentUserInfo.ProfileToken);
        Click("BtnContest");
        Assert.True(GamePlayer.RunUntilScene("M_15_Contest", 60));
    }

    static IEnumerator LogIn(int id)
    {
        yield return ComSessionValues.SyncronizeProfile(id, null);
        yield return ComSessionValues.LogIn(new DaoProfile().dbo_Select(id), () => ComSceneSwitch.GoMainMenuScene());
    }

    static bool Run(Func<bool> done, int frames = 600) { return GamePlayer.RunUntil(done, frames); }

    /// <summary>Runs frames at about real pace (the contests' clocks are the device's real time) until done.</summary>
    static bool RunInRealTime(Func<bool> done, double seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            GamePlayer.RunUntil(() => false, 3);
            System.Threading.Thread.Sleep(20);
        }
        return done();
    }

    static Button Button(string name)
    {
        return Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.gameObject.activeInHierarchy);
    }

    static void Click(string name)
    {
        Button button = null;
        Assert.True(Run(() => (button = Button(name)) != null && button.interactable, 60), name + " is not there to press");
        button.onClick.Invoke();
    }

    static void Click(Component item)
    {
        item.GetComponent<Button>().onClick.Invoke();
    }

    static void Go(string button, string scene)
    {
        Click(button);
        Assert.True(GamePlayer.RunUntilScene(scene, 1200), scene + " not reached:\n" + string.Join("\n", GamePlayer.Shown));
        Run(() => false, 2);
    }

    static T[] All<T>() where T : Component { return Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray(); }

    static string Text(Component owner, string field)
    {
        return Scenes.Get<Text>(owner, field).text;
    }

    [Fact]
    public void SeeTheContests()
    {
        using var install = new Install();
        using var server = Server();
        DateTime start;
        lock (server.Data.Sync)
        {
            start = DateTime.Now.Date.AddDays(2).AddHours(9);
            var next = new ContestRecord { Id = 12, Name = "Concurso de Invierno", Started = start, Finished = start.AddHours(2), Status = ContestStatus.NOT_STARTED };
            next.EnrolledProfileIds.Add(Ana);
            server.Data.Contests.Add(next);
        }
        OpenContests(install, server);

        Go("BtnUpcomingContest", "M_16_Contest_List");
        var upcoming = All<ContestTimer>().OrderBy(t => t.Contest.id_contest).ToArray();
        Assert.Equal(new[] { Running, 12 }, upcoming.Select(t => t.Contest.id_contest));
        Assert.True(upcoming[0].IsStarted);
        var left = start - SessionTracker.StaticInstance.SyncPlusAppTime;
        Assert.False(upcoming[1].IsStarted);
        Assert.Equal(left.Days.ToString(), Text(upcoming[1], "_refTimerDays"));
        Assert.Equal(left.Hours.ToString(), Text(upcoming[1], "_refTimerHours"));

        Go("BtnReturn", "M_15_Contest");
        Go("BtnFinishedContest", "M_16_Contest_List");
        var finished = All<ContestFinished>().Single();
        Assert.Equal("Concurso de Otoño", Text(finished, "_refTitle"));
        Assert.Equal("2", Text(finished, "_refRanking"));
        Assert.Equal((87.5f).ToString("0.00"), Text(finished, "_refScore"));
        var stored = new DaoContest_x_profile().dbo_Select_ByProfileId(Ana).Single();
        Assert.Equal(Ended, stored.id_contest);
        Assert.Equal(EnumContestStatus.ENDED, stored.ContestStatus);
        Assert.Equal(14, stored.correct_exercises);
    }

    /// <summary>Opens a contest of the list shown.</summary>
    static void Open<T>(int contestId) where T : ContestElement
    {
        Click(All<T>().Single(e => e.Contest.id_contest == contestId));
        Assert.True(GamePlayer.RunUntilScene("M_17_Contest_Info", 600));
        Run(() => false, 2);
    }

    [Fact]
    public void OpenAContest()
    {
        using var install = new Install();
        using var server = Server();
        lock (server.Data.Sync)
        {
            var next = new ContestRecord { Id = 12, Name = "Concurso de Invierno", Status = ContestStatus.NOT_STARTED };
            next.SubjectList.Add(9);
            next.EnrolledProfileIds.Add(Ana);
            server.Data.Contests.Add(next);
        }
        OpenContests(install, server);

        // Ended: its results, no countdown, no start.
        Go("BtnFinishedContest", "M_16_Contest_List");
        Open<ContestFinished>(Ended);
        var results = Object.FindObjectOfType<ContestResults_UI>();
        Assert.True(results.gameObject.activeInHierarchy);
        Assert.Equal("Puesto: 2", Text(results, "_refTxtPosition"));
        Assert.Equal("3", Text(results, "_refTxtDefeatedEnemies"));
        Assert.Null(Button("BtnStartContest"));
        Assert.Null(All<ContestTimer>().FirstOrDefault());

        // Not started: the countdown and no start until, the countdown over, the server tells it has started.
        Go("BtnReturn", "M_16_Contest_List");
        Go("BtnReturn", "M_15_Contest");
        lock (server.Data.Sync) server.Data.FindContest(12).Started = DateTime.Now.AddSeconds(4);
        Go("BtnUpcomingContest", "M_16_Contest_List");
        Open<ContestTimer>(12);
        var timer = All<ContestTimer>().Single();
        Assert.False(timer.IsStarted);
        Assert.Null(Button("BtnStartContest"));
        Assert.Equal(new[] { "Subject9" }, All<Image>().Where(i => i.name.StartsWith("Subject")).Select(i => i.name));
        Assert.True(RunInRealTime(() => timer.IsStarted, 10));
        Run(() => false, 90);
        Assert.Null(Button("BtnStartContest"));
        lock (server.Data.Sync) server.Data.FindContest(12).Status = ContestStatus.STARTED;
        Assert.True(Run(() => Button("BtnStartContest") != null, 90));

        // Running: the start button.
        Go("BtnReturn", "M_16_Contest_List");
        Open<ContestTimer>(Running);
        Assert.NotNull(Button("BtnStartContest"));
        Assert.Null(Object.FindObjectOfType<ContestResults_UI>());
        lock (server.Data.Sync) Assert.Contains("GET app/contest/12", server.Data.RequestLog);

        // Ended meanwhile, a package no longer served: the start fails, and says the time is up.
        lock (server.Data.Sync)
        {
            server.Data.FindContest(Running).Status = ContestStatus.ENDED;
            server.Data.Assignments.Remove(server.Data.FindContest(Running).PackageIds[0]);
        }
        Go("BtnStartContest", "M_15_Contest");
        Assert.Contains("popup ¡Se acabó el tiempo!", GamePlayer.Shown);
    }

    [Fact]
    public void WithoutConnectionTheStoredResultsAreShownAndUpcomingOnesAreNot()
    {
        using var install = new Install();
        var server = Server();
        OpenContests(install, server);
        Go("BtnFinishedContest", "M_16_Contest_List");
        Go("BtnReturn", "M_15_Contest");
        server.Dispose();

        Go("BtnFinishedContest", "M_16_Contest_List");
        Assert.Contains("popup ¡No hay conexión!\nSolo se mostrarán los últimos resultados guardados", GamePlayer.Shown);
        Assert.Equal(Ended, All<ContestFinished>().Single().Contest.id_contest);

        Go("BtnReturn", "M_15_Contest");
        Click("BtnUpcomingContest");
        Assert.True(Run(() => GamePlayer.Shown.Last().StartsWith("popup "), 600));
        Run(() => false, 30);
        Assert.Equal("M_15_Contest", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ARunningContestWhoseAdventureIsCompleteWaitsForItsResults()
    {
        using var install = new Install();
        using var server = Server();
        lock (server.Data.Sync) server.Data.EnemyResults.Add(new EnemyResult { ContestId = Running, ProfileId = Ana, IdEnemy = 7, AttemptsCount = 1 });
        OpenContests(install, server);
        Go("BtnUpcomingContest", "M_16_Contest_List");
        Open<ContestTimer>(Running);

        Assert.Null(Button("BtnStartContest"));
        Assert.Null(All<ContestTimer>().FirstOrDefault());
        Assert.Equal(new[] { "_refGOProcessingMessage" }, All<Transform>().Select(t => t.name).Where(n => n.StartsWith("_refGO")));
    }

    /// <summary>Opens the running contest and enters it (its packages are downloaded); the package items.</summary>
    static AssignmentItem[] EnterRunningContest()
    {
        Go("BtnUpcomingContest", "M_16_Contest_List");
        Open<ContestTimer>(Running);
        Go("BtnStartContest", "M_18_Contest_Assignment");
        return All<AssignmentItem>();
    }

    /// <summary>Opens the package item and answers its exercises, right or wrong in turn, up to the reward.</summary>
    static void Solve(AssignmentItem item, params bool[] right)
    {
        Click(item);
        foreach (bool answer in right)
        {
            Assert.True(GamePlayer.RunUntilScene("M_19_Contest_Exercise", 300));
            AnswerItem choice = null;
            Assert.True(Run(() => (choice = All<AnswerItem>().FirstOrDefault(a => a.IsCorrect == answer)) != null, 60));
            Click(choice);
            Click("BtnCheck");
            Assert.Null(Button("BtnCheck"));        // an answered exercise is not checked twice
            Run(() => SceneManager.GetActiveScene().name != "M_19_Contest_Exercise" || Button("BtnCheck")?.interactable == false, 60);
        }
        Assert.True(GamePlayer.RunUntilScene("M_20_Contest_Reward", 1200), string.Join("\n", GamePlayer.Shown));
        Run(() => false, 2);
    }

    [Fact]
    public void SolveItsPackages()
    {
        using var install = new Install();
        using var server = Server();
        OpenContests(install, server);
        var items = EnterRunningContest();

        var stored = new DaoAssignment().dbo_Select_ByAllowMode(SessionValues.ContestValues.CONTEST_ALLOW_MODE);
        Assert.Equal(new[] { 1003001, 1003002 }, stored.Select(a => a.id).OrderBy(x => x));
        Assert.Equal(new[] { 1300101, 1300102 }, new DaoExercise().dbo_Select_ByAssignmentId(1003001).Select(e => e.id));
        Assert.Equal(new[] { false, true, true }, items.Select(i => i.IsLock));

        Solve(items[0], true, true);
        PackageResult sent;
        lock (server.Data.Sync) sent = server.Data.PackageResults.Single();
        // Stored under the profile whose token the results PUT carried.
        Assert.Equal(Ana, sent.ProfileId);
        Assert.Equal(3001, sent.PackageId);
        Assert.Equal(new[] { "300101:1", "300102:1" }, sent.Entries.Select(e => e[0] + ":" + e[1]));
        var reward = Object.FindObjectOfType<ContestRewardManager>();
        Assert.Equal((10f).ToString("N2"), Text(reward, "_refTextScoreWithBonus"));
        Assert.Equal((10f).ToString("N2"), Text(reward, "_refTextBonusScore"));
        Assert.Contains("20 puntos matemágicos", Text(reward, "_refWinDescriptionTextWithBonus"));
    }

    [Fact]
    public void ContestReward()
    {
        using var install = new Install();
        using var server = Server();
        OpenContests(install, server);
        Solve(EnterRunningContest()[0], true, false);

        // One of two right: the server's 5 points of score and 10 magic points, no bonus.
        var reward = Object.FindObjectOfType<ContestRewardManager>();
        Assert.Equal((5f).ToString("N2"), Text(reward, "_refTextScoreWithoutBonus"));
        Assert.Contains("10 puntos matemágicos", Text(reward, "_refWinDescriptionTextWithoutBonus"));
        Assert.Equal(new[] { "_refMessageWithoutBonus" }, All<Transform>().Select(t => t.name).Where(n => n.StartsWith("_refMessageWith")));

        Go("BtnContinue", "M_18_Contest_Assignment");
        var items = All<AssignmentItem>();
        Assert.Equal(new[] { true, false, false }, items.Select(i => i.IsClosed));
        Assert.Equal(new[] { false, false, true }, items.Select(i => i.IsLock));
        Assert.False(items[0].IsCompleted);
        Assert.Equal((5f).ToString("N2"), Text(Object.FindObjectOfType<ContestAssignmentManager>(), "_refTextScore"));
    }

    /// <summary>Ana's results of the running contest on the server: each package with its exercises' states.</summary>
    static void Solved(StandInServer server, params (int package, int[] states)[] packages)
    {
        lock (server.Data.Sync)
            foreach (var (package, states) in packages)
            {
                var exercises = server.Data.FindAssignment(package).Exercises;
                int right = states.Count(x => x == 1);
                server.Data.PackageResults.Add(new PackageResult
                {
                    ContestId = Running, ProfileId = Ana, PackageId = package, Points = 10 * right, Score = 5 * right, Bonus = right == exercises.Count ? 10 : 0,
                    Entries = exercises.Select((e, k) => new[] { e.Id, states[k], 5 }).ToList()
                });
            }
    }

    [Fact]
    public void ProgressShowsTheSolvedPackagesAsDone()
    {
        using var install = new Install();
        using var server = Server();
        // One package solved, one answered in part: both done, only the first solved; none left opens the adventure.
        Solved(server, (3001, new[] { 1, 1 }), (3002, new[] { 1, 0 }));
        OpenContests(install, server);
        var items = EnterRunningContest();

        Assert.Equal(new[] { true, true, false }, items.Select(i => i.IsClosed));
        Assert.Equal(new[] { true, false, false }, items.Select(i => i.IsCompleted));
        Assert.Equal(new[] { false, false, false }, items.Select(i => i.IsLock));
        Assert.Equal(30, SessionValues.ContestValues.CurrentContestInfo.AccumulatedMagicPoints);
        Assert.Equal((25f).ToString("N2"), Text(Object.FindObjectOfType<ContestAssignmentManager>(), "_refTextScore"));
        Assert.Equal("PM conseguidos: 30 pts", items[2].Subtitle);
    }

    /// <summary>Plays the deck to the board; the match starts once the player may draw or summon.</summary>
    static void StartMatch()
    {
        Go("BtnPlay", "sc_Contest_GameBoard");
        Assert.True(Run(() => AppStateManager.CurrentState == EnumGameState.DrawCardPlayer || AppStateManager.CurrentState == EnumGameState.SummonPlayer, 3000));
    }

    /// <summary>
    /// The contest's deck (the editor) and its match (the card game's board with the contest's magic points). The
    /// match ends as the board ends it when a side's life runs out (CommandGameValues.Reduce*LifePoints).
    /// </summary>
    [Fact]
    public void ContestDeckAndMatch()
    {
        using var install = new Install();
        using var server = Server();
        Solved(server, (3001, new[] { 1, 1 }), (3002, new[] { 1, 0 }));
        OpenContests(install, server);
        Click(EnterRunningContest()[2]);
        Assert.True(GamePlayer.RunUntilScene("sc_Contest_EditDeck", 300));
        Run(() => false, 2);

        // The starter deck of the contest's library: 10 cards; with one taken out it cannot be played.
        var editor = Object.FindObjectOfType<ContestEditDeck_Manager>();
        Assert.Equal(10, editor.CardsInDeck);
        Assert.Equal("30", Text(Object.FindObjectOfType<Contest_UI_RemainingPMs>(), "_refTxtComponent"));
        int removed = All<ContestEditDeck_UI_PlayerDeckSlot>().Single(x => x.name == "Slot10").CardID;
        Click("Slot10");
        Assert.Equal(9, editor.CardsInDeck);
        Click("BtnPlay");
        Assert.NotNull(Object.FindObjectOfType<EditorDeck_WarningPopUp>());
        Click(editor.CardList.First(c => c.CardID == removed));
        Click("BtnAddToDeck");
        Assert.Equal(10, editor.CardsInDeck);

        // A lost match sends nothing; the attempts counter keeps counting.
        StartMatch();
        string attempts = Running + "_attempts_" + GameConstants.EnumEnemies.AMUNET_SIRA;
        Assert.True(GameValues.ContestMode);
        Assert.Equal(GameConstants.EnumEnemies.AMUNET_SIRA, GameValues.CurrentEnemy);
        Assert.Equal(30, GameValues.ChannelingPoints);
        Assert.Equal(1, PlayerPrefs.GetInt(attempts));
        CommandGameValues.ReducePlayerLifePoints(20, "lost");
        // The contest's end panel offers only its own continue button, not the plain duel's way to the game menu.
        Assert.True(Run(() => Button("BtnContestContinueLose") != null, 60));
        Assert.Null(Button("BtnContinue"));
        Go("BtnContestContinueLose", "sc_Contest_EditDeck");
        lock (server.Data.Sync) Assert.Empty(server.Data.EnemyResults);

        // A won match sends the enemy with the attempts made, and the next one is the contest's.
        StartMatch();
        Assert.Equal(2, PlayerPrefs.GetInt(attempts));
        CommandGameValues.ReduceAILifePoints(20, "won");
        Go("BtnContestContinueWin", "sc_Contest_EditDeck");
        EnemyResult sent;
        lock (server.Data.Sync) sent = server.Data.EnemyResults.Single();
        Assert.Equal(Ana, sent.ProfileId);
        Assert.Equal((2, 2, 30), (sent.IdEnemy, sent.AttemptsCount, sent.Points));
        Assert.False(PlayerPrefs.HasKey(attempts));
        Assert.Equal(2, SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated);
        Assert.Equal("60", new DaoGame().dbo_Select_ByName("X").value);
    }

    /// <summary>
    /// The contest's clock is the server's time plus the device's real time (Time.realtimeSinceStartup): the
    /// contest ends 5 s after it is opened, and the frames run at real pace until it has.
    /// </summary>
    [Fact]
    public void TheContestTimeEndingStopsThePackage()
    {
        using var install = new Install();
        using var server = Server();
        OpenContests(install, server);
        Go("BtnUpcomingContest", "M_16_Contest_List");
        lock (server.Data.Sync) server.Data.FindContest(Running).Finished = DateTime.Now.AddSeconds(5);
        Open<ContestTimer>(Running);
        Go("BtnStartContest", "M_18_Contest_Assignment");
        Click(All<AssignmentItem>()[0]);
        Assert.True(GamePlayer.RunUntilScene("M_19_Contest_Exercise", 300));

        Assert.True(RunInRealTime(() => SceneManager.GetActiveScene().name != "M_19_Contest_Exercise", 10));
        Assert.True(GamePlayer.RunUntilScene("M_15_Contest", 600), string.Join("\n", GamePlayer.Shown));
        Assert.Equal("popup ¡Se acabó el tiempo!", GamePlayer.Shown[GamePlayer.Shown.Count - 2]);
        PackageResult sent;
        lock (server.Data.Sync) sent = server.Data.PackageResults.Single();
        Assert.Equal(new[] { "300101:2", "300102:2" }, sent.Entries.Select(e => e[0] + ":" + e[1]));
    }
}
