using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVIVIA;
using GameServerStandIn;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The profile scenes and the main menu, walked from the player's boot with the scenes' own handlers.</summary>
public class ProfileTests : IDisposable
{
    const string LIST = "M_03a_ProfilePlaystore", LOGIN = "M_03b_ProfileIxmelio", MENU = "M_06_AppMenu";

    /// <summary>
    /// Filled from the threaded log callback, which is why each add takes the lock.
    /// </summary>
    readonly List<string> _errors = new List<string>();

    public ProfileTests()
    {
        // xUnit builds a new instance for every test, so each test hooks and unhooks its own
        // collector.
        Application.logMessageReceivedThreaded += CollectErrors;
    }

    public void Dispose()
    {
        // The hook is removed and the static GamePlayer settings are restored before the assert,
        // so a failing assert still leaves the next test with popups auto-answered and an empty
        // answer queue.
        Application.logMessageReceivedThreaded -= CollectErrors;
        GamePlayer.AnswerPopups = true;
        GamePlayer.Answers.Clear();
        Assert.True(_errors.Count == 0, string.Join("\n", _errors));
    }

    /// <summary>Errors logged while one of this part's scenes is the active one.</summary>
    void CollectErrors(string message, string stack, LogType type)
    {
        string scene = SceneManager.GetActiveScene().name;
        // Errors logged in any other scene, such as the training or contest scenes reached from
        // the menu test, are ignored here.
        if ((type == LogType.Error || type == LogType.Exception) && new[] { "01_Logo", LIST, LOGIN, "M_04_CreateUser", "M_05_LoadExtProfile", MENU }.Contains(scene))
            lock (_errors) _errors.Add(scene + ": " + message);
    }

    [Fact]
    public void AValidFormStoresALocalProfileWithItsStarterCardsAndListsIt()
    {
        using var install = new Install();
        Boot(install, Settings.With(), LIST);
        Click("BtnCreateProfile");
        Assert.True(GamePlayer.RunUntilScene("M_04_CreateUser", 60));
        GamePlayer.RunUntil(() => false, 2);

        // Pressed once on the empty form and again after the names are typed but before a gender
        // is chosen, so the missing-data popup is counted twice.
        Click("btnCreateUser");
        Type("Name", "Lucía");
        Type("LastName", "Torres");
        Click("btnCreateUser");
        Assert.Equal(2, GamePlayer.Shown.Count(s => s == "popup Ingresa los datos solicitados"));
        Assert.Empty(new DaoProfile().dbo_Select_All());

        Click("btnToggleFemale");
        Click("btnCreateUser");
        Assert.True(GamePlayer.RunUntilScene(LIST, 60));
        GamePlayer.RunUntil(() => false, 2);

        var profile = new DaoProfile().dbo_Select_All().Single();
        // Only the first letter of the last name is stored, so "Torres" becomes "T"; is_local is 1
        // for a profile made offline.
        Assert.Equal(("Lucía", "T", "F", 1), (profile.name, profile.last_name, profile.gender, profile.is_local));
        var cards = ComSessionValues.DaoTools.Select_ProfileClass_Clean(profile.id).Cards;
        Assert.Equal(60, cards.Count);
        // Each card id is repeated by its counter_deck: card 35 sits twice and card 36 three
        // times, which gives the ten deck cards among the 60 rows.
        Assert.Equal(new[] { 32, 33, 34, 35, 35, 36, 36, 36, 38, 38 }, cards.SelectMany(c => Enumerable.Repeat(c.id_card, c.counter_deck)));
        Assert.Equal(profile.id, Object.FindObjectsOfType<ProfileItem>().Single().Profile.id);
    }

    [Fact]
    public void TypedCommandsCreateAProfileAfterTheEmptyFormsMessageAndChooseIt()
    {
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With());
        var screen = new StringWriter();
        // While the missing-data popup is open, btnToggleMale cannot be found, "jump" is an
        // unknown command and "toggle Name" names an input rather than a toggle; "press Agree"
        // closes the popup. The final press comes after "quit", and the scene asserted afterwards
        // is still the menu.
        Commands.Play(new StringReader(string.Join("\n", "press Close", "press BtnCreateProfile", "press btnCreateUser",
            "press btnToggleMale", "jump", "press Agree", "type Name Lucía", "type LastName Torres Díaz", "toggle Name",
            "press btnToggleFemale", "press btnCreateUser", "press ProfileListItem(Clone)", "quit", "press BtnLogout")), screen);

        string[] lines = screen.ToString().Split('\n');
        // A popup is printed indented, with its message quoted and its buttons in brackets.
        Assert.Contains("  popup \"Ingresa los datos solicitados\" [Agree]", lines);
        // Behind the popup, an unknown command and name each print one line and change nothing.
        Assert.Equal(new[] { "no button btnToggleMale", "unknown command jump (press, type, toggle, wait, show, quit)", "no toggle Name" },
            lines.Where(l => l.StartsWith("no ") || l.StartsWith("unknown")));
        Assert.Contains("  input LastName \"Torres Díaz\"", lines);
        Assert.Equal(MENU, SceneManager.GetActiveScene().name);
        var profile = new DaoProfile().dbo_Select_All().Single();
        // The last name is cut to its first letter even when it has two words, "Torres Díaz".
        Assert.Equal(("Lucía", "T", "F"), (profile.name, profile.last_name, profile.gender));
        Assert.Equal(profile.id, SessionValues.CurrentUserInfo.Profile.id);
    }

    [Fact]
    public void ChoosingAProfileLogsItInAndOpensTheMenuWhileTheHeaderAsksBeforeQuitting()
    {
        using var install = new Install();
        // Switches on the ZalnoRexs*.txt log files that are read after the login.
        string settings = Settings.With(change: s => s["AppConfig"]["ActivateZalnoRexs"] = true);
        Boot(install, settings, LIST);
        // Eva is written straight through DaoTools while the list is already showing; the second
        // boot makes the list read her.
        var eva = ComSessionValues.CreateDefaultProfileClass(ComSessionValues.CreateDefaultProfile(true, "Eva", "Paz", "", "F", AppConstants.EnumProfileMode.OFFLINE));
        Assert.True(ComSessionValues.DaoTools.Insert_ProfileClass(eva));
        Boot(install, settings, LIST);
        Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name == "BtnLoadProfile");

        // The queued "Cancel" answers the quit confirmation, so the game asks but does not quit.
        GamePlayer.Answers.Enqueue("Cancel");
        Click("BtnReturn");
        Assert.Contains("popup ¿Seguro que \ndeseas salir?", GamePlayer.Shown);
        Assert.False(EngineHost.QuitRequested);
        Assert.Equal(LIST, SceneManager.GetActiveScene().name);

        Choose("Eva");
        // An offline profile's menu offers neither the classroom button nor the contest button.
        Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name == "BtnClassroom" || b.name == "BtnContest");
        // The first login counts one session on the local profile.
        Assert.Equal(1, new DaoProfile().dbo_Select(eva.Profile.id).cont_sessions);
        Assert.True(SessionTracker.StaticInstance.CountSessionTime);
        Assert.Contains(Directory.GetFiles(install.DataPath, "ZalnoRexs*.txt").Select(File.ReadAllText),
            log => log.Contains("Iniciada sesión con perfil, id=" + eva.Profile.id + " name=Eva"));

        // This time "Agree" answers the quit popup, so pressing return on the list requests a
        // quit.
        GamePlayer.Answers.Enqueue("Agree");
        ComSceneSwitch.GoProfileMenuScene();
        Assert.True(GamePlayer.RunUntilScene(LIST, 10));
        GamePlayer.RunUntil(() => false, 2);
        Click("BtnReturn");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void AServerCodeBringsItsProfileAndDeviceWhileAnUnknownOneIsRefusedAndAGuestCanEnter()
    {
        using var install = new Install();
        // true selects the ixmelio key, the one the SERVER_LOGIN build sends.
        using var server = Server(true);
        string settings = Settings.With("SERVER_LOGIN", false, server.Url);
        Boot(install, settings, LOGIN);

        // Popups answered as in the player's scripted start: "Cargando..." offers only Cancel and stays open, and
        // shown again as "¡DNI no registrado!" it is a new popup whose button gets pressed.
        Type("InputFieldIDN", "39999999");
        Click("ButtonEnterIDN");
        // Popup() is null when no popup, or more than one, is open, so this waits until the
        // refusal has been shown and closed.
        Assert.True(GamePlayer.RunUntil(() => GamePlayer.Shown.Contains("popup ¡DNI no registrado!") && Popup() == null, 600));
        Assert.Empty(new DaoProfile().dbo_Select_All());

        Type("InputFieldIDN", "40123456");
        Click("ButtonEnterIDN");
        Assert.True(GamePlayer.RunUntilScene(LIST, 300));
        GamePlayer.RunUntil(() => false, 2);
        lock (server.Data.Sync)
        {
            // Logging in with a known DNI binds this device to the server's profile and stores the
            // profile locally.
            Assert.Single(server.Data.FindProfile(40123456).Devices);
            Assert.Contains("POST profile/associateDeviceById", server.Data.RequestLog);
        }
        Assert.Equal("Ana", new DaoProfile().dbo_Select(40123456).name);
        Choose("Ana");
        Assert.Equal("ptk-ana-40123456", SessionValues.CurrentUserInfo.ProfileToken);

        GamePlayer.AnswerPopups = true;
        Boot(install, settings, LOGIN);
        GamePlayer.Answers.Enqueue("Agree");
        // Entering as a guest shows a popup, answered by the queued "Agree", and lists the guest
        // profile "Matemago".
        Click("ButtonGuest");
        Assert.True(GamePlayer.RunUntilScene(LIST, 10));
        GamePlayer.RunUntil(() => false, 2);
        Choose("Matemago");
        Assert.Equal(AppConstants.PROFILE_GUEST_ID, SessionValues.CurrentUserInfo.Profile.id);
    }

    [Fact]
    public void TheHiddenMenuSavesAServerThatAnswersAndTheGameUsesItFromThenOn()
    {
        using var install = new Install();
        using var server = Server(true);
        // No server URL is given, so entering a DNI reports that no URL is configured.
        Boot(install, Settings.With("SERVER_LOGIN", false), LOGIN);
        GamePlayer.AnswerPopups = false;
        Click("ButtonEnterIDN");
        Answer("No se ha configurado la URL del servidor");

        // Thirteen presses of SecretButton open the password prompt; the first password is refused
        // and the second is accepted.
        for (int i = 0; i < 13; i++) Click("SecretButton");
        Type("InputFieldPassword", "1234");
        Click("ButtonEnterPassword");
        Answer("Contraseña incorrecta");
        Type("InputFieldPassword", "1814");
        Click("ButtonEnterPassword");
        Click("ButtonChange");

        // Binding to port 0 gets a free loopback port, and stopping the listener right away leaves
        // nothing answering on it, so the connection test fails.
        var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        closed.Start();
        int closedPort = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Type("InputField_Url", "http://127.0.0.1");
        Type("InputField_Port", closedPort.ToString());
        Click("ButtonTryConnection");
        Answer(AppConstants.GetDefaultErrorMessage(EnumErrorTypes.ERROR_BAD_CONNECTION));
        // A failed connection test leaves ButtonSetUrl disabled, so the bad URL cannot be saved.
        Assert.False(Find<Button>("ButtonSetUrl").interactable);

        Type("InputField_Port", server.Port.ToString());
        Click("ButtonTryConnection");
        Answer("Conexión exitosa");
        Click("ButtonSetUrl");
        Answer("<size=150>URL Establecida</size>\nPor favor, inicie nuevamente el aplicativo");
        Assert.True(EngineHost.QuitRequested);
        // The saved URL lives in the game table under localServerURL, and saving asks the app to
        // restart.
        Assert.Equal(server.Url, new DaoGame().dbo_Select_ByName("localServerURL").value);

        GamePlayer.AnswerPopups = true;
        Boot(install, Settings.With("SERVER_LOGIN", false), LOGIN);
        Type("InputFieldIDN", "40987654");
        GamePlayer.AnswerPopups = false;
        Click("ButtonEnterIDN");
        Assert.True(GamePlayer.RunUntilScene(LIST, 300));
        Assert.Equal("Bruno", new DaoProfile().dbo_Select(40987654).name);
    }

    [Fact]
    public void TheTeacherModuleDownloadsAClassroomProfileByItsCodesAndRefusesUnknownOnes()
    {
        using var install = new Install();
        using var server = Server();
        // In plugged mode with a server URL, the list offers BtnLoadProfile to reach the teacher
        // module.
        Boot(install, Settings.With(unplugged: false, serverUrl: server.Url), LIST);
        GamePlayer.AnswerPopups = false;
        Click("BtnLoadProfile");
        Assert.True(GamePlayer.RunUntilScene("M_05_LoadExtProfile", 10));
        GamePlayer.RunUntil(() => false, 2);

        // One pair has an unknown classroom code and the other an unknown user; both get the same
        // refusal and store nothing.
        foreach (var (user, classroom) in new[] { ("40123456", "NOEXISTE"), ("40000000", "MAT5A") })
        {
            Type("imgInputUserCode", user);
            Type("imgInputClassroomCode", classroom);
            Click("ButtonGoldRectangle");
            Answer("¡Oh, no! ¡Estos datos no son correctos!");
        }
        Assert.Empty(new DaoProfile().dbo_Select_All());

        // The server refuses to bind the profile, gone between the download and the binding: the error shows.
        ProfileRecord ana;
        lock (server.Data.Sync) ana = server.Data.FindProfile(40123456);
        server.Log = line => { if (line.Contains("ixmelio/profile/download")) lock (server.Data.Sync) server.Data.Profiles.Remove(ana); };
        Type("imgInputUserCode", "40123456");
        // The classroom field still holds "MAT5A" from the loop's last pass, so only the user code
        // is typed again.
        Click("ButtonGoldRectangle");
        Answer(AppConstants.GetDefaultErrorMessage(EnumErrorTypes.ERROR_WS_PROFILE_NOTFOUND));
        Assert.Empty(new DaoProfile().dbo_Select_All());
        // The hook is removed and Ana's record is put back, so the retry below downloads and binds
        // normally.
        server.Log = null;
        lock (server.Data.Sync) server.Data.Profiles.Add(ana);

        Click("ButtonGoldRectangle");
        Answer("¡Tus datos fueron cargados correctamente!");
        Assert.True(GamePlayer.RunUntilScene(LIST, 10));
        GamePlayer.RunUntil(() => false, 2);
        Assert.Equal(40123456, Object.FindObjectsOfType<ProfileItem>().Single().Profile.id);
        // The downloaded profile carries classroom 501, stored locally with its code MAT5A.
        Assert.Equal(501, new DaoProfile().dbo_Select(40123456).id_classroom);
        Assert.Equal("MAT5A", new DaoClassroom().dbo_Select(501).unique_code);
    }

    [Fact]
    public void WhenPluggedInTheFormOffersTheOnlineModeAndTheServerGivesTheProfileItsIdAndCode()
    {
        using var install = new Install();
        using var server = Server();
        Boot(install, Settings.With(unplugged: false, serverUrl: server.Url), LIST);
        Click("BtnCreateProfile");
        Assert.True(GamePlayer.RunUntilScene("M_04_CreateUser", 10));
        GamePlayer.RunUntil(() => false, 2);
        Type("Name", "Mario");
        Type("LastName", "Soto");
        Click("btnToggleMale");
        Click("btnCreateUser");
        // btnContinue stays disabled until a mode is chosen.
        Assert.False(Find<Button>("btnContinue").interactable);
        // The radio is set through isOn rather than a click, then the form continues in online
        // mode.
        Find<Toggle>("rdbOnlineMode").isOn = true;
        Click("btnContinue");
        Assert.True(GamePlayer.RunUntilScene(LIST, 300));

        var profile = new DaoProfile().dbo_Select_All().Single();
        lock (server.Data.Sync)
        {
            var record = server.Data.FindProfile(profile.id);
            Assert.Equal(("Mario", "S", "M"), (record.Name, record.LastName, record.Gender));
            // An online profile takes the code the server gave it as its nickname, has is_local 0,
            // and its profile row is uploaded.
            Assert.Equal((record.Code, 0), (profile.nickname, profile.is_local));
            Assert.Contains(server.Data.Uploads, u => u.ProfileId == profile.id && u.TableName == "profile");
        }
    }

    [Fact]
    public void TheMainMenuSendsEachButtonWhereTheCodeDoesShowsTheProgressAndLogsOutWithAnUpload()
    {
        using var install = new Install();
        using var server = Server(true);
        Boot(install, Settings.With("SERVER_LOGIN", false, server.Url), LOGIN);
        Type("InputFieldIDN", "40123456");
        GamePlayer.AnswerPopups = false;
        Click("ButtonEnterIDN");
        Assert.True(GamePlayer.RunUntilScene(LIST, 300));
        GamePlayer.AnswerPopups = true;
        GamePlayer.RunUntil(() => false, 2);
        Choose("Ana");

        Click("ProfileInfoIcon");
        var progress = Object.FindObjectsOfType<PopupProfileProgress>().Single();
        // The progress popup lists four items, and while no classroom content has been downloaded
        // it asks for it.
        Assert.Equal(4, progress.GetComponentsInChildren<ProfileProgressItem>().Length);
        Assert.Contains("DESCARGA EL CONTENIDO DE TU SALÓN", Find<Text>("Text").text);
        Click("BtnClose");
        Assert.False(progress.isActiveAndEnabled);
        Assert.Equal(MENU, SceneManager.GetActiveScene().name);

        // Training and advices both open M_07_Training. After each scene the test goes back to the
        // menu through ComSceneSwitch, so the next button is on screen again.
        foreach (var (button, scene) in new[] { ("BtnTraining", "M_07_Training"), ("BtnAdvices", "M_07_Training"),
            ("BtnAdventure", "M_sc_Menu_game"), ("BtnClassroom", "M_13_Classroom_Welcome"), ("BtnContest", "M_15_Contest") })
        {
            Click(button);
            Assert.True(GamePlayer.RunUntilScene(scene, 300), button);
            ComSceneSwitch.GoMainMenuScene();
            Assert.True(GamePlayer.RunUntilScene(MENU, 10));
            GamePlayer.RunUntil(() => false, 2);
        }

        // Rows of another classroom, and of Ana's while another profile here is in it, outlast her logout.
        new DaoProfile().dbo_Insert(new Profile_BE { id = 40987654, id_classroom = 501 });
        new DaoAssignment_x_classroom().dbo_SafeInsert(501, 1);
        new DaoAssignment_x_classroom().dbo_SafeInsert(502, 1);
        Click("BtnLogout");
        Assert.True(GamePlayer.RunUntilScene(LOGIN, 300));
        Assert.Null(SessionValues.CurrentUserInfo);
        // The local profile is deleted after the scene change, so the test polls for it.
        Assert.True(GamePlayer.RunUntil(() => !new DaoProfile().dbo_Exist(40123456), 300));
        Assert.True(new DaoAssignment_x_classroom().dbo_Exist(501, 1) && new DaoAssignment_x_classroom().dbo_Exist(502, 1));
        // Logging out uploads the profile, and the server's session counter reads 6 afterwards.
        lock (server.Data.Sync) Assert.Equal(6, server.Data.FindProfile(40123456).ContSessions);
    }

    // ---------------------------------------------------------------- the user's acts

    /// <summary>The stand-in, taking the API key of the build (APK mode) under test.</summary>
    static StandInServer Server(bool serverLogin = false)
    {
        return new StandInServer(apiKey: serverLogin ? "local-ixmelio-api-key" : "local-playstore-api-key");
    }

    static void Boot(Install install, string settings, string scene)
    {
        // After the scene is reached, two more frames run before the test looks for its objects.
        GamePlayer.Boot(install.DataPath, settings);
        Assert.True(GamePlayer.RunUntilScene(scene, 600));
        GamePlayer.RunUntil(() => false, 2);
    }

    /// <summary>Chooses the only listed profile, which must be the named one, and waits for the menu.</summary>
    static void Choose(string name)
    {
        // Single fails when no profile, or more than one, is listed.
        var item = Object.FindObjectsOfType<ProfileItem>().Single();
        Assert.Equal(name, item.Profile.name);
        item.GetComponent<Button>().onClick.Invoke();
        Assert.True(GamePlayer.RunUntilScene(MENU, 300));
        GamePlayer.RunUntil(() => false, 2);
        Assert.Equal(name, SessionValues.CurrentUserInfo.Profile.name);
    }

    static string Popup()
    {
        var open = GamePlayer.OpenPopups();
        // Returns null for zero or several open popups, so a comparison with a message matches
        // only when exactly one is open.
        return open.Count == 1 ? open[0].Message : null;
    }

    /// <summary>Waits for the popup with this message and presses the one button it offers.</summary>
    static void Answer(string message)
    {
        // On a timeout, the failure shows the popup that was open instead.
        Assert.True(GamePlayer.RunUntil(() => Popup() == message, 600), "popup: " + Popup());
        var popup = GamePlayer.OpenPopups().Single();
        // Single on the buttons fails when the popup offers more than one choice, so only
        // one-button popups can be answered here.
        Assert.True(GamePlayer.Press(popup, GamePlayer.Buttons(popup).Single()));
        GamePlayer.RunUntil(() => false, 2);
    }

    static T Find<T>(string name) where T : Component
    {
        // Inactive objects with the same name are skipped, but two active ones fail the lookup.
        return Object.FindObjectsOfType<T>().Single(c => c.gameObject.name == name && c.gameObject.activeInHierarchy);
    }

    static void Click(string button)
    {
        var b = Find<Button>(button);
        // onClick.Invoke runs the handlers even on a disabled button, so interactability is
        // asserted first.
        Assert.True(b.interactable, button + " is not interactable");
        b.onClick.Invoke();
        // Two frames run after each press so the coroutines or scene loads it started can begin.
        GamePlayer.RunUntil(() => false, 2);
    }

    static void Type(string input, string text)
    {
        // The text is written straight into the field's Input, without clicks or key events.
        Find<InputValidation>(input).Input.text = text;
    }
}
