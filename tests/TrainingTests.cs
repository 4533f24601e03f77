/*
 * Plays the training flow as a user would: Start boots, creates and stores an offline profile,
 * logs it in, then presses Entrenamiento or Consejos on the main menu to reach the grade and
 * subject pages. From there the tests pick subjects and assignments, answer exercises, leave
 * through the exit popup, collect rewards, read advice, and check what ends up in the DAO tables.
 * Other tests call the reward scene, exercise-state serialization and the image importer directly.
 * Errors gathers every logged error or exception for the whole class; Start clears it and each
 * flow test asserts it is empty. Fresh turns automatic popup answers back on before and after
 * every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TrainingTests : IDisposable
{
    /// <summary>The errors the run logs (an exception in a message or coroutine is logged, as Unity does).</summary>
    static readonly List<string> Errors = new List<string>();

    /// <summary>
    /// Subscribes once for the class; the list is locked because the threaded event can be raised
    /// off the main thread.
    /// </summary>
    static TrainingTests()
    {
        Application.logMessageReceivedThreaded += (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) lock (Errors) Errors.Add(text); };
    }

    /// <summary>
    /// xUnit builds and disposes one instance per test, so a test that turned automatic popup
    /// answers off cannot leave them off for the next.
    /// </summary>
    public void Dispose()
    {
        Fresh();
    }

    static void Fresh()
    {
        // With AnswerPopups on, the player answers popups by itself; AnswerTheExercises turns it
        // off to press Cancel and Agree by hand.
        GamePlayer.AnswerPopups = true;
    }

    /// <summary>
    /// Boots the player (LOCAL_ACCOUNTS, unplugged), creates an offline profile as the profile creation scene
    /// does, logs it in as a profile item's click does (to the main menu), then presses the menu's Entrenamiento
    /// or Consejos button.
    /// </summary>
    static Profile_BE Start(Install install, TrainingValues.AssignmentMenuMode mode = TrainingValues.AssignmentMenuMode.Training, Action<Profile_BE> stored = null)
    {
        lock (Errors) Errors.Clear();
        Fresh();
        GamePlayer.Boot(install.DataPath, Settings.With());
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 1000));
        var profile = ComSessionValues.CreateDefaultProfile(true, "Lia", "Soto", string.Empty, "F", AppConstants.EnumProfileMode.OFFLINE);
        // The profile is stored through Insert_ProfileClass rather than DaoProfile, and the call
        // must report success.
        Assert.True(ComSessionValues.DaoTools.Insert_ProfileClass(ComSessionValues.CreateDefaultProfileClass(profile)));
        // The hook runs after the profile has its id and before login, so rows it writes already
        // exist when the session starts.
        if (stored != null) stored(profile);
        // The login coroutine runs in the background, and its callback opens the main menu that
        // Open then waits for.
        BackgroundProcess.ProcessInBackground(ComSessionValues.LogIn(profile, () => ComSceneSwitch.GoMainMenuScene()));
        Open("M_06_AppMenu", 300);
        // The mode picks the button: ListMenu/BtnTraining for training, ListMenu/BtnAdvices for
        // advice.
        Click(UnityEngine.Object.FindObjectOfType<AppMenuManager>().transform.Find(mode == TrainingValues.AssignmentMenuMode.Training ? "ListMenu/BtnTraining" : "ListMenu/BtnAdvices"));
        Open("M_07_Training", 10);
        return profile;
    }

    static T[] All<T>() where T : Component
    {
        // Only objects active in the hierarchy count, so hidden pages and items are left out.
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
    }

    static void Click(Component c)
    {
        c.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>The assignment list's items in the order shown, the ones the search leaves visible.</summary>
    static AssignmentItem[] Listed()
    {
        // The search hides items by deactivating them, so filtering on activeSelf leaves exactly
        // the items shown, in list order.
        var list = Scenes.Get<GameObject>(UnityEngine.Object.FindObjectOfType<AssignmentMenuManager>(), "_refAsignmentList");
        return list.GetComponentsInChildren<AssignmentItem>().Where(i => i.gameObject.activeSelf).ToArray();
    }

    static void Open(string scene, int frames = 60)
    {
        Assert.True(GamePlayer.RunUntilScene(scene, frames));
        GamePlayer.RunUntil(() => false, 2);
    }

    /// <summary>From M_07, the subject of that grade's page, then the assignment of that name in M_08.</summary>
    static void PickAssignment(string grade, AppConstants.EnumSubjects2017 subject, string name)
    {
        // Single on both lookups fails the test if a grade page or a subject item is missing or
        // duplicated.
        Click(All<SubjectMenu>().Single(m => m.GradeKey == grade).GetComponentsInChildren<SubjectItem>().Single(i => i.Subject == subject));
        Open("M_08_Assignment");
        Click(Listed().Single(i => i.Assignment.name == name));
    }

    [Fact]
    public void PickGradeAndSubject()
    {
        using var install = new Install();
        Start(install);

        var menus = All<SubjectMenu>();
        // Two grade pages, 5-6 first then 1-2, and each lists subjects 7 to 10 in that order.
        Assert.Equal(new[] { "5-6", "1-2" }, menus.Select(m => m.GradeKey));
        Assert.Equal("1ro - 2do de Secundaria", Scenes.Get<Text>(menus[1], "_refTitle").text);
        foreach (var menu in menus)
            Assert.Equal(new[] { 7, 8, 9, 10 }, menu.GetComponentsInChildren<SubjectItem>().Select(i => (int)i.Subject));

        Click(menus[1].GetComponentsInChildren<SubjectItem>().Single(i => i.Subject == AppConstants.EnumSubjects2017.GLIFOMANCIA));
        Open("M_08_Assignment");
        Assert.Equal("1-2", TrainingValues.CurrentGrade);
        Assert.Equal("Glifomancia", TrainingValues.CurrentSubject.name);
        // Choosing GLIFOMANCIA on the 1-2 page sets the current grade and subject and loads
        // assignments 10, 11 and 12.
        Assert.Equal(new[] { 10, 11, 12 }, TrainingValues.Assignments.Select(a => a.id));
        Assert.Empty(Errors);
    }

    /// <summary>The exercise scene's parts once exercise number index (from 0) is on screen.</summary>
    static ExerciseUI ExerciseOnScreen(int index)
    {
        // M_09_Exercise is loaded again for each exercise, so the exercise with this index is on
        // screen once Shown holds index + 1 entries for that scene; 60 more updates then let its
        // content appear.
        Assert.True(GamePlayer.RunUntil(() => GamePlayer.Shown.Count(s => s == "scene M_09_Exercise") == index + 1, 60));
        GamePlayer.RunUntil(() => false, 60);
        Assert.Equal(index, TrainingValues.ExerciseIndex);
        return UnityEngine.Object.FindObjectOfType<ExerciseUI>();
    }

    /// <summary>Chooses a right or wrong answer, checks it and returns the chosen item.</summary>
    static AnswerItem Answer(ExerciseUI ui, bool right)
    {
        // Clicking an item selects it and must enable the check button; the check then marks the
        // item right or wrong.
        var item = ui.GetComponentsInChildren<AnswerItem>().First(i => i.IsCorrect == right);
        Click(item);
        Assert.Equal(AnswerItem.ItemState.Selected, item.State);
        Assert.True(Scenes.Get<GameObject>(ui, "_refBtnCheck").GetComponent<Button>().interactable);
        Scenes.Get<GameObject>(ui, "_refBtnCheck").GetComponent<Button>().onClick.Invoke();
        return item;
    }

    static void Continue(ExerciseUI ui, bool right)
    {
        // The result decides the button: green after a right answer, red after a wrong one.
        Scenes.Get<GameObject>(ui, right ? "_refBtnCntGreen" : "_refBtnCntRed").GetComponent<Button>().onClick.Invoke();
    }

    static void Return()
    {
        UnityEngine.Object.FindObjectOfType<HeaderManager>().ReturnManager.GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void PickAnAssignment()
    {
        using var install = new Install();
        // Assignment 2 is stored as 100 percent complete, so only the second listed item, "Restas
        // (5-6)", shows a badge.
        Start(install, stored: p => new DaoAssignment_x_profile().dbo_Insert(new Assignment_x_profile_BE { id_profile = p.id, id_assignment = 2, completed = 100, created = DateTime.Now }));
        Click(All<SubjectMenu>()[0].GetComponentsInChildren<SubjectItem>().Single(i => i.Subject == AppConstants.EnumSubjects2017.NUMEROMAGIA));
        Open("M_08_Assignment");

        var items = Listed();
        Assert.Equal(new[] { "Sumas (5-6)", "Restas (5-6)", "Multiplicaciones (5-6)" }, items.Select(i => i.Assignment.name));
        Assert.Equal(new[] { false, true, false }, items.Select(i => Scenes.Get<Image>(i, "_refBadge").gameObject.activeSelf));
        Assert.All(items, i => Assert.False(Scenes.Get<GameObject>(i, "_refLock").activeSelf));

        var search = UnityEngine.Object.FindObjectOfType<InputValidation>();
        var manager = UnityEngine.Object.FindObjectOfType<AssignmentMenuManager>();
        // The search ignores case: "RESTAS" keeps "Restas (5-6)".
        search.Input.text = "RESTAS";
        Click(manager.transform.Find("Search"));
        Assert.Equal(new[] { "Restas (5-6)" }, Listed().Select(i => i.Assignment.name));
        // A search with no match hides every item and shows the NoContentFound text.
        search.Input.text = "fracciones";
        Click(manager.transform.Find("Search"));
        Assert.Empty(Listed());
        Assert.Equal("No hubo resultado", All<Text>().Single(t => t.name == "NoContentFound").text);
        // An empty search shows all items again before one is picked.
        search.Input.text = "";
        Click(manager.transform.Find("Search"));

        Click(Listed().Single(i => i.Assignment.name == "Multiplicaciones (5-6)"));
        Open("M_09_Exercise");
        Assert.Equal(3, TrainingValues.CurrentAssignment.id);
        // Assignment 3's exercises are 7, 8 and 9.
        Assert.Equal(new[] { 7, 8, 9 }, TrainingValues.Exercises.Select(e => e.Id));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnswerTheExercises()
    {
        using var install = new Install();
        var profile = Start(install);
        PickAssignment("5-6", AppConstants.EnumSubjects2017.NUMEROMAGIA, "Sumas (5-6)");

        var ui = ExerciseOnScreen(0);
        var question = ui.GetComponentInChildren<QuestionContent>();
        Assert.Equal("¿Cuánto es 9 + 17?", Scenes.Get<Text>(question, "_qstText").text);
        Assert.False(Scenes.Get<Image>(question, "_qstImage").enabled);
        // Sorted because the test does not fix the order in which answers are shown.
        Assert.Equal(new[] { "25", "26", "27", "28" }, ui.GetComponentsInChildren<AnswerItem>().Select(i => Scenes.Get<Text>(i, "_refText").text).OrderBy(t => t));
        // The check button stays disabled until an answer is selected.
        Assert.False(Scenes.Get<GameObject>(ui, "_refBtnCheck").GetComponent<Button>().interactable);
        var chosen = Answer(ui, true);
        Assert.Equal(AnswerItem.ItemState.Correct, chosen.State);
        Assert.True(Scenes.Get<GameObject>(ui, "_refBtnCntGreen").activeSelf && Scenes.Get<GameObject>(ui, "_refCheckMessages_Correct").activeSelf);
        Assert.False(Scenes.Get<GameObject>(ui, "_refBtnCntRed").activeSelf);
        Continue(ui, true);

        ui = ExerciseOnScreen(1);
        // After one of three exercises the bar reads 1/3, compared to 3 decimal places.
        Assert.Equal(1f / 3, UnityEngine.Object.FindObjectOfType<ProgressBarManager>().ProgressValue, 3);
        chosen = Answer(ui, false);
        Assert.Equal(AnswerItem.ItemState.Incorrect, chosen.State);
        Assert.True(Scenes.Get<GameObject>(ui, "_refBtnCntRed").activeSelf && Scenes.Get<GameObject>(ui, "_refCheckMessages_Incorrect").activeSelf);
        Continue(ui, false);

        ExerciseOnScreen(2);
        // Popups stay open from here, so the test can press their buttons itself.
        GamePlayer.AnswerPopups = false;
        Return();
        GamePlayer.RunUntil(() => GamePlayer.OpenPopups().Count > 0, 10);
        var popup = GamePlayer.OpenPopups().Single();
        Assert.Equal("¿Seguro que \ndeseas salir?", popup.Message);
        // Cancel closes the popup and keeps the exercise scene; Agree returns to M_08_Assignment.
        GamePlayer.Press(popup, "Cancel");
        GamePlayer.RunUntil(() => false, 10);
        Assert.Equal("M_09_Exercise", SceneManager.GetActiveScene().name);
        Return();
        GamePlayer.RunUntil(() => GamePlayer.OpenPopups().Count > 0, 10);
        GamePlayer.Press(GamePlayer.OpenPopups().Single(), "Agree");
        Open("M_08_Assignment", 20);
        GamePlayer.RunUntil(() => false, 10);

        // Leaving early still stores one row: 1 right of 3 gives completed = 100/3 = 33, and the
        // unanswered third exercise is stored as Incomplete.
        var stored = new DaoAssignment_x_profile().dbo_Select_ByProfileId(profile.id).Single();
        Assert.Equal(1, stored.id_assignment);
        Assert.Equal(33, stored.completed);
        var states = ProfileClass.DeserializeExercises(stored.exercise_state, profile.id, 1, stored.created);
        Assert.Equal(new[] { 1, 2, 3 }, states.Select(e => e.id_exercise));
        Assert.Equal(new[] { AppConstants.EnumExerciseStatus.Correct, AppConstants.EnumExerciseStatus.Incorrect, AppConstants.EnumExerciseStatus.Incomplete }, states.Select(e => e.status));
        Assert.Empty(Errors);
    }

    [Fact]
    public void GetTheReward()
    {
        using var install = new Install();
        var profile = Start(install);
        PickAssignment("5-6", AppConstants.EnumSubjects2017.NUMEROMAGIA, "Sumas (5-6)");
        // Exercises 0 and 1 are answered right and exercise 2 wrong.
        for (int i = 0; i < 3; i++)
        {
            var ui = ExerciseOnScreen(i);
            Answer(ui, i < 2);
            Continue(ui, i < 2);
        }
        Open("M_10_ScoreReward", 20);
        GamePlayer.RunUntil(() => false, 10);

        var reward = UnityEngine.Object.FindObjectOfType<RewardManager>();
        // Two right answers pay 120 with the MED chest, the same 60 per right answer as in the
        // reward table below; the gold and completed = 66 are also stored.
        Assert.Equal("120", Scenes.Get<Text>(reward, "_refGold").text);
        Assert.Equal("ImgCoinIcon_MED", Scenes.Get<Image>(reward, "_refIcon").sprite.name);
        Assert.True(Scenes.Get<GameObject>(reward, "_refScreenSomePoints").activeSelf);
        Assert.Equal(120, new DaoProfile().dbo_Select(profile.id).gold);
        Assert.Equal(66, new DaoAssignment_x_profile().dbo_Select_ByProfileId(profile.id).Single().completed);

        // The advice button is there because one answer was wrong, and it opens the advice for the
        // assignment's topic.
        Click(Scenes.Get<GameObject>(reward, "_refBtnAdvice").transform);
        Open("M_11_Advice");
        Assert.Equal("Sumas", TrainingValues.Advice.title);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ReadAdvice()
    {
        using var install = new Install();
        Start(install, TrainingValues.AssignmentMenuMode.Advices);
        // In advice mode there is a single subject page instead of one per grade; its list starts
        // with a general entry, followed by both grades' assignments grouped by topic.
        var menu = All<SubjectMenu>().Single();
        Click(menu.GetComponentsInChildren<SubjectItem>().Single(i => i.Subject == AppConstants.EnumSubjects2017.NUMEROMAGIA));
        Open("M_08_Assignment");
        Assert.Equal(new[] { "Sabiduría Matemágica", "Sumas (1-2)", "Sumas (5-6)", "Restas (1-2)", "Restas (5-6)", "Multiplicaciones (1-2)", "Multiplicaciones (5-6)" },
            Listed().Select(i => i.Assignment.name));

        Click(Listed().Single(i => i.Assignment.name == "Restas (1-2)"));
        Open("M_11_Advice", 20);
        GamePlayer.RunUntil(() => false, 10);
        var advice = UnityEngine.Object.FindObjectOfType<AdviceManagerScene>();
        Assert.Equal("Restas", Scenes.Get<Text>(advice, "_refAdviceTitle").text);
        var web = UnityEngine.Object.FindObjectOfType<UniWebView>();
        Assert.True(web.Shown);
        // The advice HTML is written under StreamAssets.PATH_TEMP and loaded through a file URL.
        Assert.Equal("file://" + StreamAssets.PATH_TEMP + "Advice0005.html", web.LoadedUrl);
        Assert.Contains("quita la segunda cantidad de la primera", web.LoadedText);

        Return();
        Open("M_08_Assignment");
        Assert.Empty(Errors);
    }

    /// <summary>
    /// The subject, assignment and exercise log are set directly and GoReward is called once per
    /// case. Gold is 60 per right answer; the chest follows the share of right answers (3/3 HIGH,
    /// 2/3 MED, 1/2 LOW); no right answers shows the no-points screen. With a pending record
    /// already added, the same 2-of-3 result shows 60 instead of 120.
    /// </summary>
    [Fact]
    public void TheRewardPaysPerRightAnswerAndPicksTheChestByTheShareOfRightOnes()
    {
        using var install = new Install();
        var profile = Start(install);
        ComTrainingValues.SetCurrentSubject(TrainingValues.Subjects[0]);
        ComTrainingValues.SetCurrentAssignment(new DaoAssignment().dbo_Select(1));
        // Right and wrong answers, a record of the assignment not yet stored, the gold and chest shown (none: no points).
        var cases = new[] { (3, 0, false, "180", "HIGH"), (2, 1, false, "120", "MED"), (1, 1, false, "60", "LOW"), (0, 2, false, null, null), (2, 1, true, "60", "MED") };
        int loads = 0;
        foreach (var (right, wrong, pending, gold, chest) in cases)
        {
            if (pending) ComSessionValues.AddToCurrentAssigments(new Assignment_x_profile_BE { id_profile = profile.id, id_assignment = 1, created = DateTime.Now });
            for (int i = 0; i < right + wrong; i++)
                ComTrainingValues.AddToExerciseLog(new Exercise_x_profile_BE { id_exercise = i + 1, id_assignment = 1, id_profile = profile.id,
                    status = i < right ? AppConstants.EnumExerciseStatus.Correct : AppConstants.EnumExerciseStatus.Incorrect });
            ComSceneSwitch.GoReward();
            loads++;
            // Each GoReward loads the scene again, and loads counts the loads so far, so the wait
            // ends on this case's load.
            Assert.True(GamePlayer.RunUntil(() => GamePlayer.Shown.Count(s => s == "scene M_10_ScoreReward") == loads, 10));
            GamePlayer.RunUntil(() => false, 5);

            var reward = UnityEngine.Object.FindObjectOfType<RewardManager>();
            Assert.Equal(gold != null, Scenes.Get<GameObject>(reward, "_refScreenSomePoints").activeSelf);
            Assert.Equal(gold == null, Scenes.Get<GameObject>(reward, "_refScreenNoPoints").activeSelf);
            // The advice button shows only when some answer was wrong.
            Assert.Equal(wrong > 0, Scenes.Get<GameObject>(reward, "_refBtnAdvice").activeSelf);
            if (gold == null) continue;
            Assert.Equal(gold, Scenes.Get<Text>(reward, "_refGold").text);
            Assert.Equal("ImgCoinIcon_" + chest, Scenes.Get<Image>(reward, "_refIcon").sprite.name);
        }
        Assert.Equal(180 + 120 + 60 + 60, new DaoProfile().dbo_Select(profile.id).gold);
        // One row with an exercise state per case: for example, 1 right of 2 gives 50, and 0 right
        // of 2 gives 0.
        Assert.Equal(new[] { 100, 66, 50, 0, 66 }, new DaoAssignment_x_profile().dbo_Select_ByProfileId(profile.id).Where(a => a.exercise_state != null).Select(a => a.completed));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheExerciseStateKeepsOneEntryPerExerciseAndReadsBackItsStatus()
    {
        var log = new List<Exercise_x_profile_BE>
        {
            new Exercise_x_profile_BE { id_exercise = 4, status = AppConstants.EnumExerciseStatus.Correct, timeSpent = 1500 },
            new Exercise_x_profile_BE { id_exercise = 5, status = AppConstants.EnumExerciseStatus.Incorrect, timeSpent = 900 },
            new Exercise_x_profile_BE { id_exercise = 4, status = AppConstants.EnumExerciseStatus.Incomplete },
        };
        // Each entry becomes [id, status, timeSpent] with Correct as 1 and Incorrect as 0; the
        // later Incomplete entry for exercise 4 leaves the first entry's values.
        string state = ProfileClass.SerializeExercises(log);
        Assert.Equal("[[4,1,1500],[5,0,900]]", state);

        // The profile and assignment ids are not in the state string; they are taken from the
        // arguments.
        var read = ProfileClass.DeserializeExercises(state, 12, 3, new DateTime(2024, 5, 1));
        Assert.Equal(new[] { (4, AppConstants.EnumExerciseStatus.Correct), (5, AppConstants.EnumExerciseStatus.Incorrect) }, read.Select(e => (e.id_exercise, e.status)));
        Assert.All(read, e => Assert.True(e.id_profile == 12 && e.id_assignment == 3));
        // Only rows with completed = 100 count, and the duplicate row for assignment 2 gives one
        // id.
        Assert.Equal(new[] { 2 }, ProfileClass.GetCompletedIds(new List<Assignment_x_profile_BE>
        {
            new Assignment_x_profile_BE { id_assignment = 2, completed = 100 },
            new Assignment_x_profile_BE { id_assignment = 2, completed = 100 },
            new Assignment_x_profile_BE { id_assignment = 3, completed = 66 },
        }));
    }

    [Fact]
    public void PicturesComeFromTheDownloadFolderAndAMissingOneEndsWithNone()
    {
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With());
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 1000));
        // A PNG's signature and header: 3 by 2 pixels.
        var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 3, 0, 0, 0, 2 };
        // Question pictures are read from this download folder, which a fresh install does not
        // have yet.
        Directory.CreateDirectory(StreamAssets.DWNLD_PATH_QUESTIONS);
        File.WriteAllBytes(StreamAssets.DWNLD_PATH_QUESTIONS + "q.png", png);
        // The exercise's own picture exists, but its alternative's picture does not.
        var exercise = new ExerciseClass(new Exercise_BE { id = 1, graphic = "q.png" });
        exercise.alternatives.Add(new Alternative_BE { id = 1, graphic = "falta.png" });

        bool loaded = false;
        ImageImporter.AddAllImagesToImportQueue(new List<ExerciseClass> { exercise });
        // The callback runs once every queued load for the exercise has ended, whether it
        // succeeded or failed.
        ImageImporter.WaitAllImageLoadCoroutine(exercise, () => loaded = true);
        Assert.True(GamePlayer.RunUntil(() => loaded, 100));

        var importer = ImageImporter.StaticInstance;
        Assert.Equal(ImageImporter.ImporImgState.Ready, importer.CheckImageState("q.png"));
        Assert.Equal(ImageImporter.ImporImgState.Error, importer.CheckImageState("falta.png"));
        // Pulling a ready image gives its texture; its width of 3 comes from the file's header.
        Assert.Equal(3, importer.PullImportedImage("q.png").texture.width);
        Assert.Null(importer.PullImportedImage("falta.png"));
        // Pulling the failed image returns null and sets its state back to NonStarted.
        Assert.Equal(ImageImporter.ImporImgState.NonStarted, importer.CheckImageState("falta.png"));
    }
}
