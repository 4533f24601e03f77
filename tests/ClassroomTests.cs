/*
 * Drives the game through its classroom scenes against a local test server, then checks the
 * screens, the server's data and the local SQLite store. Server builds the server, and
 * OpenClassroom boots the player, logs a profile in and presses the classroom button. Click,
 * Button and Text find UI objects by name and press or read them. Each test creates and disposes
 * its own Install and server. GamePlayer and its AnswerPopups flag are static, so OpenClassroom
 * sets the flag again, and tests that turn it off turn it back on. Every read or write of
 * server.Data takes its Sync lock.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using DRAVIVIA;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Classrooms (M_12 join, M_13 welcome, M_14 download) against the server stand-in, in SERVER_LOGIN.</summary>
public class ClassroomTests
{
    /// <summary>
    /// Profile ids the server's data knows. The first already belongs to classroom 501, so
    /// OpenClassroom reaches M_13. The second belongs to no classroom and reaches M_12.
    /// </summary>
    const int Ana = 40123456, Bruno = 40987654;

    /// <summary>The server stand-in; it takes both keys, as EncryptKey picks one before AppConfig sets the mode.</summary>
    static StandInServer Server()
    {
        var server = new StandInServer(port: 0, apiKey: "local-ixmelio-api-key");
        // The key is added under the same lock that every other access to server.Data in these
        // tests takes.
        lock (server.Data.Sync) server.Data.ApiKeys.Add("local-playstore-api-key");
        return server;
    }

    /// <summary>
    /// Boots the player against the server, logs the profile in as the profile scenes do (sync from the
    /// server, then ProfileItem.Click's LogIn of the stored profile) and presses the main menu's classroom button.
    /// </summary>
    static void OpenClassroom(Install install, StandInServer server, int profileId, string scene)
    {
        // Set again on every boot, because a test that turned it off may have run earlier in the
        // same process.
        GamePlayer.AnswerPopups = true;
        GamePlayer.Boot(install.DataPath, Settings.With("SERVER_LOGIN", false, server.Url));
        Assert.True(GamePlayer.RunUntilScene("M_03b_ProfileIxmelio", 3000));
        // The login runs as a background coroutine, and the next line waits for its scene switch
        // to the main menu.
        BackgroundProcess.ProcessInBackground(LogIn(profileId));
        Assert.True(GamePlayer.RunUntilScene("M_06_AppMenu", 3000));
        Click("BtnClassroom");
        Assert.True(GamePlayer.RunUntilScene(scene, 600));
        // The predicate is never true, so this runs exactly two frames and lets the new scene
        // finish starting before its buttons are looked up.
        GamePlayer.RunUntil(() => false, 2);
    }

    static IEnumerator LogIn(int id)
    {
        // Must come first: the dbo_Select on the next line reads the profile row that this sync
        // stores locally.
        yield return ComSessionValues.SyncronizeProfile(id, null);
        yield return ComSessionValues.LogIn(new DaoProfile().dbo_Select(id), () => ComSceneSwitch.GoMainMenuScene());
    }

    static Button Button(string name)
    {
        // Single makes the test fail when no active button, or more than one, has the name.
        // Inactive buttons, such as those on hidden popups, are ignored.
        return UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == name && b.gameObject.activeInHierarchy);
    }

    static void Click(string name, int frames = 1)
    {
        var button = Button(name);
        // onClick.Invoke calls the listeners even on a disabled button, so this check stands in
        // for what a user could actually press.
        Assert.True(button.interactable, name + " is not interactable");
        button.onClick.Invoke();
        GamePlayer.RunUntil(() => false, frames);
    }

    static string Text(string name)
    {
        // Unlike Button, this searches inactive Text objects too, and it fails if the name is not
        // unique.
        return UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.name == name).text;
    }

    /// <summary>Types a code in M_12's join popup and presses the join button; the message it ends with.</summary>
    static string Join(string code)
    {
        UnityEngine.Object.FindObjectOfType<InputValidation>().Input.text = code;
        Click("BtnDoJoin");
        // Pressable again is taken as the end of the join request. The message is read only after
        // that, with up to 600 frames allowed.
        GamePlayer.RunUntil(() => Button("BtnDoJoin").interactable, 600);
        return Text("Message");
    }

    [Fact]
    public void JoinAClassroom()
    {
        using var install = new Install();
        using var server = Server();
        OpenClassroom(install, server, Bruno, "M_12_Classroom_Attach");

        Click("BtnJoinClassroom");
        Assert.StartsWith("¡Bienvenido al salón!", Join("MAT5A"));
        // The join is checked on both sides: the server's profile record and the local profile and
        // classroom rows.
        lock (server.Data.Sync) Assert.Equal(501, server.Data.FindProfile(Bruno).IdClassroom);
        Assert.Equal("5to A - Matemática", new DaoClassroom().dbo_Select(501).classroom_name);
        Assert.Equal(501, new DaoProfile().dbo_Select(Bruno).id_classroom);

        // After a successful join, the same button moves on to the welcome scene instead of
        // joining again.
        Click("BtnDoJoin");
        Assert.True(GamePlayer.RunUntilScene("M_13_Classroom_Welcome", 100));
        Assert.Equal("5to A - Matemática", Text("_refClassroomName"));
    }

    [Fact]
    public void JoinRefusesAnEmptyAnUnknownAndABlockedCode()
    {
        using var install = new Install();
        using var server = Server();
        OpenClassroom(install, server, Bruno, "M_12_Classroom_Attach");
        Click("BtnJoinClassroom");
        int requests;
        // A snapshot of the request count, so the empty code can be shown to send nothing to the
        // server.
        lock (server.Data.Sync) requests = server.Data.RequestLog.Count;

        Assert.Equal("Ingresa los datos solicitados", Join(""));
        lock (server.Data.Sync) Assert.Equal(requests, server.Data.RequestLog.Count);
        Assert.StartsWith("¡Oh no, no encontramos un salón con ese código", Join("ZZZ999"));
        Assert.StartsWith("¡Oh no, Este salón se encuentra bloqueado", Join("BLOQ6B"));

        // After a refusal, the button offers a retry, the session profile keeps classroom 0, no
        // classroom 502 is stored, and the scene stays on M_12.
        Assert.Equal("Vuelve a intentarlo", Text("_refTxtBtn"));
        Assert.Equal(0, SessionValues.CurrentUserInfo.Profile.id_classroom);
        Assert.Null(new DaoClassroom().dbo_Select(502));
        Assert.Equal("M_12_Classroom_Attach", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Sorting makes the comparisons independent of the order in which assignments were loaded.
    /// </summary>
    static int[] Ids(System.Collections.Generic.IEnumerable<int> ids) { return ids.OrderBy(x => x).ToArray(); }

    [Fact]
    public void SeeTheClassroomsAssignments()
    {
        using var install = new Install();
        using var server = Server();
        // The classroom also holds a shipped assignment (1, "Sumas (5-6)"), which the store has already.
        lock (server.Data.Sync)
        {
            server.Data.Assignments[1] = new AssignmentRecord { Id = 1, Name = "Sumas (5-6)", IdSubject = 7, IdGrade = 5 };
            // Linking assignment 1 to classroom 501 on the server makes the download scene report
            // it as already present.
            server.Data.FindClassroom(501).AssignmentIds.Add(1);
        }
        OpenClassroom(install, server, Ana, "M_13_Classroom_Welcome");
        Assert.Equal("5to A - Matemática", Text("_refClassroomName"));
        Assert.Equal("I.E. Los Andes", Text("_refSchoolName"));

        Click("BtDownload");
        Assert.True(GamePlayer.RunUntilScene("M_14_Classroom_Download", 600));
        Assert.Contains("popup ¡Algunos tomos nuevos de tu salón ya han sido descargados!", GamePlayer.Shown);
        Assert.True(new DaoAssignment_x_classroom().dbo_Exist(501, 1));
        // Only 1001 and 1002 are queued for download; assignment 1 is left out because it is
        // already stored.
        Assert.Equal(new[] { 1001, 1002 }, Ids(SessionValues.ClassroomValues.AssignmentsToDonwload.Select(a => a.Id)));
        GamePlayer.RunUntil(() => false, 2);
        // Only texts of active objects are collected, so rows of hidden lists do not count.
        var lines = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.text).ToList();
        Assert.Contains("Fracciones I", lines);
        Assert.Contains("Geometría I", lines);
        Assert.Contains("Sumas (5-6) <size=60>(Descargado)</size>", lines);

        Click("BtnReturn");
        Assert.True(GamePlayer.RunUntilScene("M_13_Classroom_Welcome", 100));
        Click("BtViewContent");
        Assert.True(GamePlayer.RunUntilScene("M_08_Assignment", 600));
        Assert.Equal(TrainingValues.AssignmentMenuMode.Classroom, TrainingValues.Mode);
        // At this point the classroom's content holds only assignment 1, because 1001 and 1002
        // have not been downloaded yet.
        Assert.Equal(new[] { 1 }, Ids(TrainingValues.Assignments.Select(a => a.id)));
    }

    [Fact]
    public void DownloadTheClassroomsAssignments()
    {
        using var install = new Install();
        using var server = Server();
        OpenDownload(install, server);

        // Turned off so the progress popup stays open and can be inspected and pressed by hand.
        GamePlayer.AnswerPopups = false;
        Click("BtnDownload");
        var progress = GamePlayer.OpenPopups().Single();
        Assert.Equal("Descargando...", progress.Message);
        Assert.Equal(new[] { "Cancel" }, GamePlayer.Buttons(progress));
        // Up to 1200 frames for the progress popup's message to change to its completed text.
        Assert.True(GamePlayer.RunUntil(() => progress.Message == "Descarga completada", 1200));
        Assert.True(PopupProgress.StaticInstance.Progress > 0f);
        Assert.True(GamePlayer.Press(progress, "Agree"));
        Assert.True(GamePlayer.RunUntilScene("M_13_Classroom_Welcome", 100));

        Assert.Equal(2, Count(install, "SELECT COUNT(*) FROM Assignment_BE WHERE id IN (?, ?)", 1001, 1002));
        Assert.Equal(3, Count(install, "SELECT COUNT(*) FROM Exercise_BE WHERE id_assignment IN (?, ?)", 1001, 1002));
        // The three exercises of 1001 and 1002 carry nine alternatives in all.
        Assert.Equal(9, Count(install, "SELECT COUNT(*) FROM Alternative_BE WHERE id_exercise IN (?, ?, ?)", 100101, 100102, 100201));
        // Two links for classroom 501, one each for 1001 and 1002.
        Assert.Equal(2, Count(install, "SELECT COUNT(*) FROM Assignment_x_classroom_BE WHERE id_classroom = ?", 501));
        Assert.True(File.Exists(StreamAssets.GetImagePersistentDir(ImgResType.Question) + "cls1001_e1.png"));

        // Turned back on so later popups in this test, and in later tests, are answered.
        GamePlayer.AnswerPopups = true;
        Click("BtViewContent");
        Assert.True(GamePlayer.RunUntilScene("M_08_Assignment", 600));
        Assert.Equal(new[] { 1001, 1002 }, Ids(TrainingValues.Assignments.Select(a => a.id)));
    }

    /// <summary>Ana's classroom, then its download scene as BtDownload opens it.</summary>
    static void OpenDownload(Install install, StandInServer server)
    {
        OpenClassroom(install, server, Ana, "M_13_Classroom_Welcome");
        Click("BtDownload");
        Assert.True(GamePlayer.RunUntilScene("M_14_Classroom_Download", 600));
        GamePlayer.RunUntil(() => false, 2);
    }

    static int Count(Install install, string sql, params object[] values)
    {
        // Opens the install's database file directly. The values fill the ? placeholders in order,
        // and the connection is closed after the query.
        using var db = new SQLite.SQLiteConnection(Path.Combine(install.DataPath, ProjectValues.DBName));
        return db.ExecuteScalar<int>(sql, values);
    }

    [Fact]
    public void ADownloadThatFailsOrIsCancelledStoresNothing()
    {
        using var install = new Install();
        using var server = Server();
        OpenDownload(install, server);

        // The image of 1001's first exercise is missing: the download stops with the code's message.
        lock (server.Data.Sync) server.Data.Images.Remove("cls1001_e1.png");
        GamePlayer.AnswerPopups = false;
        Click("BtnDownload");
        string error = AppConstants.GetDefaultErrorMessage(EnumErrorTypes.ERROR_NOT_FOUND);
        Assert.True(GamePlayer.RunUntil(() => GamePlayer.OpenPopups().Any(p => p.Message == error), 1200));
        // On failure the progress popup is gone, and only the error popup remains to be pressed.
        Assert.DoesNotContain(GamePlayer.OpenPopups(), p => p is PopupProgress);
        Assert.True(GamePlayer.Press(GamePlayer.OpenPopups().Single(), "Agree"));

        // Cancelled: the progress popup's Cancel, pressed at once, ends it without a message.
        lock (server.Data.Sync) server.Data.Images["cls1001_e1.png"] = TinyPng.Create(2, 2, 1, 2, 3);
        GamePlayer.AnswerPopups = true;
        // The queued answer is pressed on the next popup to appear, which is the progress popup.
        GamePlayer.Answers.Enqueue("Cancel");
        Click("BtnDownload", 300);
        Assert.Empty(GamePlayer.OpenPopups());

        Assert.Equal("M_14_Classroom_Download", SceneManager.GetActiveScene().name);
        // Neither the failed run nor the cancelled one left any assignments or classroom links for
        // 501.
        Assert.Equal(0, Count(install, "SELECT COUNT(*) FROM Assignment_BE WHERE id IN (?, ?)", 1001, 1002));
        Assert.Equal(0, Count(install, "SELECT COUNT(*) FROM Assignment_x_classroom_BE WHERE id_classroom = ?", 501));
    }

    [Fact]
    public void WhenTheClassroomsListFailsTheDownloadShowsTheErrorAndTheStoredContentStillOpens()
    {
        using var install = new Install();
        using var server = Server();
        OpenClassroom(install, server, Ana, "M_13_Classroom_Welcome");
        // Blocked only after login, so the welcome scene is already open, and only the later
        // classroom request is refused.
        lock (server.Data.Sync) server.Data.FindClassroom(501).Block = 1;

        Click("BtDownload", 300);
        Assert.Contains("popup " + AppConstants.GetDefaultErrorMessage(EnumErrorTypes.ERROR_WS_CLASSROOM_BLOCKED), GamePlayer.Shown);
        Assert.Equal("M_13_Classroom_Welcome", SceneManager.GetActiveScene().name);

        Click("BtViewContent");
        Assert.True(GamePlayer.RunUntilScene("M_08_Assignment", 600));
        Assert.Equal(TrainingValues.AssignmentMenuMode.Classroom, TrainingValues.Mode);
        // Nothing had been downloaded, so the content scene opens in Classroom mode with an empty
        // list instead of failing.
        Assert.Empty(TrainingValues.Assignments);
    }
}

