/*
 * Covers the boot path from the data folder to the profile menu. A fresh install creates
 * OraculoDB_v3.db, shows the permission explanation, loads subjects 7 to 10 and a syncAppTime row,
 * and opens the profile menu of its APKMode. A second boot on the same folder keeps stored rows
 * and skips the popup. An OraculoDB_v2.4.db found beside the store has its players moved in. A
 * file that is not a database ends in the game's own popup and a quit request while the logo scene
 * is still active. Each test prepares the folder before GamePlayer.Boot, because the boot reads
 * it.
 */
using System;
using System.IO;
using System.Linq;
using DRAVIVIA;
using SQLite;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    /// <summary>
    /// A prefix matched with Contains, because the entry recorded in Shown carries more text than
    /// this.
    /// </summary>
    const string PERMISSION_POPUP = "¿Por qué se solicita permiso";

    [Theory]
    [InlineData("LOCAL_ACCOUNTS", "M_03a_ProfilePlaystore")]
    [InlineData("SERVER_LOGIN", "M_03b_ProfileIxmelio")]
    public void TheStartSecuresTheStoreAndReachesTheProfileMenuOfItsMode(string apkMode, string profileMenu)
    {
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With(apkMode));

        // The generous bound leaves room for creating the store on a first start.
        Assert.True(GamePlayer.RunUntilScene(profileMenu, 600));
        Assert.True(File.Exists(Path.Combine(install.DataPath, "OraculoDB_v3.db")));
        Assert.Contains(GamePlayer.Shown, s => s.Contains(PERMISSION_POPUP));
        // Sorted because the test does not fix the order in which subjects are loaded.
        Assert.Equal(new[] { 7, 8, 9, 10 }, TrainingValues.Subjects.Select(s => s.id).OrderBy(id => id));
        Assert.NotNull(new DaoGame().dbo_Select_ByName("syncAppTime"));
    }

    [Fact]
    public void ASecondStartKeepsTheStoreAndDoesNotAskForThePermissionAgain()
    {
        using var install = new Install();
        GamePlayer.Boot(install.DataPath, Settings.With());
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 600));
        // A row written between the two boots, so it can survive only if the second start does not
        // recreate the store.
        new DaoProfile().dbo_Insert(new DRAVIVIA.Profile_BE { id = 41, name = "Eva", nickname = "eva", grade = "5-6", gender = "F" });

        // The same DataPath, as a restart of the player on the same device.
        GamePlayer.Boot(install.DataPath, Settings.With());
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 600));

        Assert.Equal("Eva", new DaoProfile().dbo_Select(41).name);
        // Shown is checked after the second boot, and it holds no permission popup.
        Assert.DoesNotContain(GamePlayer.Shown, s => s.Contains(PERMISSION_POPUP));
    }

    [Fact]
    public void AV24StoreBesideTheCurrentOneHasItsPlayersMovedIn()
    {
        using var install = new Install();
        // sqlite-net creates the old tables from the ZALDARO entity types; the false argument
        // keeps dates from being stored as ticks.
        using (var old = new SQLiteConnection(Path.Combine(install.DataPath, "OraculoDB_v2.4.db"), false))
        {
            old.CreateTable<ZALDARO.Profile_BE>();
            old.CreateTable<ZALDARO.Assignment_x_profile_BE>();
            old.CreateTable<ZALDARO.Exercise_x_profile_BE>();
            old.CreateTable<ZALDARO.Cards_unblocked_x_profile_BE>();
            old.CreateTable<ZALDARO.Enemies_defeated_x_profile_BE>();
            old.Insert(new ZALDARO.Profile_BE { Id = 7, Name = "Luz", Nickname = "luz", Grade = "5-6", Gender = "F", Gold = 30 });
            // Three exercise rows for assignment 1: the first two are correct and the third is
            // incorrect.
            for (int exercise = 1; exercise <= 3; exercise++)
                old.Insert(new ZALDARO.Exercise_x_profile_BE { Id_exercise = exercise, Id_assignment = 1, Id_profile = 7, Correct = exercise == 3 ? 0 : 1, Incorrect = exercise == 3 ? 1 : 0, Created = new DateTime(2016, 5, 1) });
            old.Insert(new ZALDARO.Enemies_defeated_x_profile_BE { Id_profile = 7, Id_enemy = 2, Counter_Defeats = 3 });
        }

        GamePlayer.Boot(install.DataPath, Settings.With());
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 600));

        var profile = new DaoProfile().dbo_Select(7);
        Assert.Equal("Luz", profile.name);
        Assert.Equal(30, profile.gold);
        // The exercises are folded into one assignment row: 2 correct out of 3 gives completed =
        // 2*100/3, truncated to 66.
        Assert.Contains(new DaoAssignment_x_profile().dbo_Select_All(), a => a.id_profile == 7 && a.id_assignment == 1 && a.completed == 66);
        Assert.Contains(new DaoEnemies_defeated().dbo_Select_All(), e => e.id_profile == 7 && e.id_enemy == 2 && e.counter_defeats == 3);
    }

    [Fact]
    public void AStoreThatIsNotADatabaseEndsInTheCodesOwnPopup()
    {
        using var install = new Install();
        // A text file under the store's name, so the store exists but cannot be opened as a
        // database.
        File.WriteAllText(Path.Combine(install.DataPath, "OraculoDB_v3.db"), "this is not a database, just some text long enough");
        GamePlayer.Boot(install.DataPath, Settings.With());

        // The boot ends with a quit request rather than a scene, so the test waits on
        // QuitRequested.
        Assert.True(GamePlayer.RunUntil(() => EngineHost.QuitRequested, 600));
        Assert.Contains("popup ¡Oh no, No se pudo acceder a la base de datos!", GamePlayer.Shown);
        // The player never left 01_Logo.
        Assert.Equal("01_Logo", SceneManager.GetActiveScene().name);
    }
}
