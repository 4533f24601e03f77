using System;
using System.Collections;
using System.IO;
using System.Linq;
using DRAVIVIA;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>The web service: the online start, the update prompt, the content update, the progress upload and the error paths, against the stand-in server.</summary>
public class WebTests
{
    /// <summary>
    /// GamePlayer.Shown records each popup as "popup " followed by its message, so these texts are
    /// matched with that prefix added.
    /// </summary>
    const string UPDATE_PROMPT = "Nueva versión disponible. ¿Deseas actualizar?";
    const string CONTENT_PROMPT = "Nuevo contenido disponible para descargar";
    /// <summary>
    /// Serves as both the local id and the global id of the progress-test profile, and as the
    /// global_idProfile the server recognises in the error test.
    /// </summary>
    const int ANA = 40123456;

    /// <summary>The stand-in, accepting the app tokens of both builds' keys (settings.json).</summary>
    static StandInServer Server(bool contentPending = false)
    {
        var server = new StandInServer(0, "local-playstore-api-key");
        server.Data.ApiKeys.Add("local-ixmelio-api-key");
        // Unless pending content is asked for, the list of assignment ids to update is emptied, so
        // startup finds nothing to download and shows no content prompt.
        if (!contentPending) server.Data.UpdateAssignmentIds.Clear();
        return server;
    }

    static string[] Requests(StandInServer server)
    {
        // Copies the log under the server's lock, so callers get a snapshot array and not the live
        // list.
        lock (server.Data.Sync) return server.Data.RequestLog.ToArray();
    }

    /// <summary>
    /// Any mode other than SERVER_LOGIN maps to the Playstore profile menu.
    /// </summary>
    static string Menu(string apkMode) { return apkMode == "SERVER_LOGIN" ? "M_03b_ProfileIxmelio" : "M_03a_ProfilePlaystore"; }

    /// <summary>Runs a coroutine as the program's background process does.</summary>
    static bool Run(IEnumerator task, int maxFrames = 600)
    {
        // Set by the continuation that runs after the task, so the result means the task ended and
        // not merely started.
        bool done = false;
        BackgroundProcess.ProcessInBackground(Then(task, () => done = true));
        // False when maxFrames pass before the task completes.
        return GamePlayer.RunUntil(() => done, maxFrames);
    }

    static IEnumerator Then(IEnumerator task, Action after)
    {
        yield return task;
        after();
    }

    [Theory]
    [InlineData("LOCAL_ACCOUNTS")]
    [InlineData("SERVER_LOGIN")]
    public void TheOnlineStartRefreshesTheTokenSyncsTheClockAndReachesTheProfileMenu(string apkMode)
    {
        using var server = Server();
        // The game's own version code (player/settings.json): not below the latest, so no update.
        server.Data.LatestVersionCode = 30;
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With(apkMode, false, server.Url));

        Assert.True(GamePlayer.RunUntilScene(Menu(apkMode), 1000));
        // The log lists method and path in arrival order, with the version check occurring twice,
        // once before and once after the key request.
        Assert.Equal(new[] { "POST version/check_for_updates", "POST service/generatePublicKey", "POST version/check_for_updates",
            "GET DateTimeSync.php", "POST service/requestAssignmentsSyncDown" }, Requests(server));
        Assert.True(SessionTracker.StaticInstance.IsSyncronised);
        Assert.DoesNotContain("popup " + UPDATE_PROMPT, GamePlayer.Shown);
        Assert.False(ProjectValues.RequireApkUpdate);
        Assert.False(ProjectValues.RequireDataUpdate);
    }

    [Theory]
    [InlineData("LOCAL_ACCOUNTS", "Cancel")]
    [InlineData("LOCAL_ACCOUNTS", "Agree")]
    [InlineData("SERVER_LOGIN", "Agree")]
    public void TheUpdatePromptContinuesOpensTheStoreOrTriesTheDownload(string apkMode, string answer)
    {
        using var server = Server();
        // Above the game's version code, 30 (player/settings.json).
        server.Data.LatestVersionCode = 31;
        using var install = new Install();
        // Clears answers left by earlier tests, so the update prompt receives exactly this answer.
        GamePlayer.Answers.Clear();
        GamePlayer.Answers.Enqueue(answer);
        GamePlayer.Boot(install.DataPath, Settings.With(apkMode, false, server.Url));

        // Only Agree in LOCAL_ACCOUNTS opens the store and quits, so the menu is never reached.
        // Cancel continues to the menu, and Agree in SERVER_LOGIN tries the download, shows the
        // failure popup and still reaches the menu.
        bool storeOpened = apkMode == "LOCAL_ACCOUNTS" && answer == "Agree";
        Assert.Equal(!storeOpened, GamePlayer.RunUntilScene(Menu(apkMode), 1000));
        Assert.Contains("popup " + UPDATE_PROMPT, GamePlayer.Shown);
        Assert.Equal(storeOpened, EngineHost.QuitRequested);
        Assert.Equal(storeOpened ? new[] { WebServicesURLs.PLAYSTORE_URL } : new string[0], EngineHost.OpenedUrls);
        Assert.Equal(apkMode == "SERVER_LOGIN", GamePlayer.Shown.Contains("popup ¡Oh no, No se pudo realizar la descarga"));
        // The APK address is the server URL plus apk/game-update.apk in all three cases, whatever
        // the answer.
        Assert.Equal(server.Url + "apk/game-update.apk", ProjectValues.ApkUpdateInfo);
    }

    [Theory]
    [InlineData("LOCAL_ACCOUNTS")]
    [InlineData("SERVER_LOGIN")]
    public void TheContentUpdateStoresTheNewAssignmentsAndImages(string apkMode)
    {
        using var server = Server(contentPending: true);
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With(apkMode, false, server.Url));

        Assert.True(GamePlayer.RunUntilScene(Menu(apkMode), 2000));
        // Popups whose text contains "permiso" are filtered out, leaving exactly the content
        // prompt followed by the completion popup.
        Assert.Equal(new[] { "popup " + CONTENT_PROMPT, "popup Actualización completada" }, GamePlayer.Shown.Where(s => s.StartsWith("popup ") && !s.Contains("permiso")));
        // Exactly two updateData posts reach the server during startup.
        Assert.Equal(2, Requests(server).Count(r => r == "POST service/updateData"));

        var fractions = new DaoAssignment().dbo_Select(2001);
        Assert.Equal("Fracciones II", fractions.name);
        Assert.Equal(2001, fractions.id_advice);
        Assert.Equal("Estadística I", new DaoAssignment().dbo_Select(2002).name);
        // Ids are sorted before comparing, so the order the DAO returns does not matter.
        Assert.Equal(new[] { 200101, 200102 }, new DaoExercise().dbo_Select_ByAssignmentId(2001).Select(e => e.id).OrderBy(id => id));
        Assert.Equal(3, new DaoAlternative().dbo_Select_ByExerciseId(200201).Count);
        Assert.True(File.Exists(StreamAssets.DWNLD_PATH_QUESTIONS + "upd2001_e1.png"));
        // Only the Play Store answer carries the advice rows and their images.
        bool playstore = apkMode == "LOCAL_ACCOUNTS";
        // Advice row 2001 and its image exist only in LOCAL_ACCOUNTS mode; in SERVER_LOGIN they
        // must be absent.
        Assert.Equal(playstore, new DaoAdvice().dbo_Select(2001) != null);
        Assert.Equal(playstore, File.Exists(StreamAssets.DWNLD_PATH_ADVICES + "upd2001_adv.png"));
        // The stored last-sync value changes after a successful update, while the failed-update
        // test expects it to keep the install's value.
        Assert.Equal("2018-06-01 08:00:00", new DaoGame().dbo_Select_ByName("dbDataLastSyncDate").value);
        Assert.False(ProjectValues.RequireDataUpdate);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ProgressAfterPlayIsUploadedAndMarkedSyncedOnlyWhenEveryTableIsAccepted(bool serverHasNewerProfile)
    {
        using var server = Server();
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With("LOCAL_ACCOUNTS", false, server.Url));
        // Waits for the profile menu so the insert below is not overtaken by startup work on the
        // database.
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 1000));
        // Ana's online profile as the last sync left it.
        var synced = new DateTime(2019, 3, 3, 10, 0, 0);
        // Starts with 150 gold and equal created, modified and last-sync times, so a later change
        // to last_sync_date shows whether the sync was marked complete.
        new DaoProfile().dbo_Insert(new Profile_BE { id = ANA, global_id = ANA, name = "Ana", last_name = "Quispe", nickname = "40123456", gender = "F",
            grade = "5-6", gold = 150, cards_unblocked = "", created = synced, modified = synced, last_sync_date = synced });

        Assert.True(Run(ComSessionValues.LogIn(new DaoProfile().dbo_Select(ANA), null)));
        // 150 + 25 = 175, the gold expected locally and, when accepted, on the server.
        ComSessionValues.IncreaseCurrentGold(25);
        // The assertion below expects id 2 with one defeat, so AMUNET_SIRA's value is 2.
        ComSessionValues.AddEnemyDefeats((int)GameConstants.EnumEnemies.AMUNET_SIRA);
        ComSessionValues.AddToCurrentAssigments(new Assignment_x_profile_BE { created = SessionTracker.StaticInstance.SyncPlusAppTime, id_profile = ANA,
            id_assignment = 1002, completed = 100, exercise_state = "[[100201,1,15]]" });
        // A server copy modified a day ahead makes the profile table's upload rejected while the
        // other two tables are still sent.
        if (serverHasNewerProfile) lock (server.Data.Sync) server.Data.FindProfile(ANA).Modified = DateTime.Now.AddDays(1);
        Assert.True(Run(ComSessionValues.LogOut()));
        // Three send_profile_progress posts, one per table, are expected after logout.
        Assert.True(GamePlayer.RunUntil(() => Requests(server).Count(r => r == "POST service/send_profile_progress") == 3, 600));
        // Runs 30 more frames with no stop condition so the last response can be handled before
        // the local row is read.
        GamePlayer.RunUntil(() => false, 30);

        var local = new DaoProfile().dbo_Select(ANA);
        lock (server.Data.Sync)
        {
            var ana = server.Data.FindProfile(ANA);
            Assert.Equal(new[] { "assignment_x_profile", "enemies_defeated_x_profile" }, server.Data.Uploads.Take(2).Select(u => u.TableName));
            Assert.Contains(ana.Assignments, a => a.IdAssignment == 1002 && a.Completed == 100 && a.ExerciseState == "[[100201,1,15]]");
            Assert.Contains(ana.Enemies, e => e.IdEnemy == 2 && e.CounterDefeats == 1);
            // When the server is newer, only the assignment and enemy uploads are stored, so its
            // gold stays at 150 instead of 175.
            Assert.Equal(serverHasNewerProfile ? 2 : 3, server.Data.Uploads.Count);
            Assert.Equal(serverHasNewerProfile ? 150 : 175, ana.Gold);
        }
        Assert.Equal(175, local.gold);
        // A rejected table leaves last_sync_date at the old value; only when every table is
        // accepted does it equal modified.
        if (serverHasNewerProfile) Assert.Equal(synced, local.last_sync_date);
        else Assert.Equal(local.modified, local.last_sync_date);
    }

    [Fact]
    public void TheServersAnswersAndAMissingServerMapToTheCodesErrors()
    {
        using var server = Server();
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With("LOCAL_ACCOUNTS", false, server.Url));
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 1000));

        // Builds the form from device info, the app token, then name/value pairs taken two at a
        // time from fields, so fields must have even length.
        Func<string, string[], EnumErrorTypes> post = (path, fields) =>
        {
            var form = WebSyncHandler.Tool_GetDeviceInfoParams();
            form.AddField("token", NetworkValues.AppToken);
            for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
            var wst = new TWST(server.Url + path, form, true);
            Assert.True(Run(wst.TokenMultiprocessTransaction()));
            return wst.LastProcessError;
        };
        // Unknown profile 99, the non-array data "{}", a blocked classroom code, an assignment
        // with no pending update, an unknown path and an unhandled route each map to a distinct
        // error.
        Assert.Equal(EnumErrorTypes.ERROR_WS_PROFILE_NOTFOUND, post("service/send_profile_progress", new[] { "global_idProfile", "99", "tableName", "profile", "data", "[]" }));
        Assert.Equal(EnumErrorTypes.ERROR_WS_TRANSACTION_ERROR, post("service/send_profile_progress", new[] { "global_idProfile", "40123456", "tableName", "profile", "data", "{}" }));
        Assert.Equal(EnumErrorTypes.ERROR_WS_CLASSROOM_BLOCKED, post("ixmelio/profile/associateClassroom", new[] { "id_profile", "40123456", "code_classroom", "BLOQ6B" }));
        Assert.Equal(EnumErrorTypes.ERROR_UNPROCESSABLE, post("service/updateData", new[] { "id_assignment", "1001" }));
        Assert.Equal(EnumErrorTypes.ERROR_NOT_FOUND, post("service/nothing", new string[0]));
        Assert.Equal(EnumErrorTypes.ERROR_UNHANDLED, post("app/contest", new string[0]));

        // Sent with no form and no profile token, so the server's refusal maps to
        // ERROR_WS_INVALID_PROFILE_TOKEN.
        var contests = new WST(server.Url + "app/contest?type=enrolled", null, true);
        Assert.True(Run(contests.MultiprocessTransaction()));
        Assert.Equal(EnumErrorTypes.ERROR_WS_INVALID_PROFILE_TOKEN, contests.LastProcessError);
        // The extra slash after server.Url still returns the image without error.
        var image = new WST(server.Url + "/img/upd2001_e1.png");
        Assert.True(Run(image.MultiprocessTransaction()));
        Assert.Equal(EnumErrorTypes.NO_ERROR, image.LastProcessError);

        // The URL is kept before disposal so a request can still be aimed at the stopped server.
        string url = server.Url;
        server.Dispose();
        var missing = new WST(url + "DateTimeSync.php");
        Assert.True(Run(missing.MultiprocessTransaction()));
        Assert.Equal(EnumErrorTypes.ERROR_BAD_CONNECTION, missing.LastProcessError);
        // A refused connection is retried until TryProcessCount reaches MAX_PROCESS_TRYS before
        // the error is reported.
        Assert.Equal(WST.MAX_PROCESS_TRYS, missing.TryProcessCount);
    }

    [Theory]
    [InlineData(false, EnumErrorTypes.ERROR_UNPROCESSABLE)]
    [InlineData(true, EnumErrorTypes.ERROR_BAD_CONNECTION)]
    public void AFailedContentUpdateShowsTheCodesMessageAndGoesOn(bool serverGone, EnumErrorTypes error)
    {
        // No using declaration here, because the test may stop the server partway through; the
        // finally block disposes it.
        var server = Server(contentPending: true);
        using var install = new Install();
        // Automatic answers are turned off so the test presses each button itself, and they are
        // restored in finally so later tests keep them.
        GamePlayer.AnswerPopups = false;
        try
        {
            GamePlayer.Boot(install.DataPath, Settings.With("LOCAL_ACCOUNTS", false, server.Url));
            Func<string, BasePopup> popup = text => GamePlayer.OpenPopups().FirstOrDefault(p => p.Message.StartsWith(text));
            Assert.True(GamePlayer.RunUntil(() => popup("<size=120>¿Por qué") != null, 200));
            // This popup opens first and must be closed before the content prompt appears.
            GamePlayer.Press(popup("<size=120>¿Por qué"), "Close");
            Assert.True(GamePlayer.RunUntil(() => popup(CONTENT_PROMPT) != null, 1000));
            // Meanwhile the content is withdrawn, or the server stops.
            if (serverGone) server.Dispose();
            else lock (server.Data.Sync) server.Data.UpdateAssignmentIds.Clear();
            // Agreeing only after the change makes the download hit the withdrawn content or the
            // stopped server.
            GamePlayer.Press(popup(CONTENT_PROMPT), "Agree");

            // The expected text comes from the same per-error default message the game shows.
            string message = AppConstants.GetDefaultErrorMessage(error);
            Assert.True(GamePlayer.RunUntil(() => popup(message) != null, 1000));
            GamePlayer.Press(popup(message), "Agree");
            Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 100));
            // Nothing from the failed update is stored, and the last-sync value keeps the
            // install's original.
            Assert.Null(new DaoAssignment().dbo_Select(2001));
            Assert.Equal("2017-01-01 00:00:00", new DaoGame().dbo_Select_ByName("dbDataLastSyncDate").value);
        }
        finally
        {
            GamePlayer.AnswerPopups = true;
            server.Dispose();
        }
    }
}
