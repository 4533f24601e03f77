/*
 * Drives the deck editor the way a player would and checks both the screen and the stored profile
 * rows. OpenEditor boots the player, inserts a profile, logs it in, records the given wins and
 * gold, and saves everything before Visit opens the editor scene. The tests then act only through
 * Tap and its wrappers, which report whether a button reacted. Each test checks the slots,
 * counters, gold and popups, then reads the database through Stored or DaoProfile to confirm what
 * a save wrote and what leaving without one kept.
 */
using System;
using System.Linq;
using DRAVIVIA;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeckEditorTests
{
    /// <summary>
    /// Expected text of the warning popup whenever a save is tried while a deck slot is empty.
    /// </summary>
    const string FEWER_THAN_TEN = "Tu deck aun no tiene 10 cartas!";

    /// <summary>
    /// Read through StaticInstance on every access rather than cached, so after Visit reloads the
    /// scene the tests reach the new editor and its card loader.
    /// </summary>
    static DeckEditorValues Editor { get { return DeckEditorValues.StaticInstance; } }
    static EditorDeck_LoadAllCards Loader { get { return Editor.CardLoader; } }

    /// <summary>
    /// Boots the player, stores a profile made as CreateUserManager makes it (library changes its earlier visits
    /// left), logs it in as the profile menu does, records the wins as the board's end panel does (the defeat,
    /// the gold reward, the last enemy defeated, the game's save) and opens the editor as the game menu's button.
    /// </summary>
    static int OpenEditor(Install install, int[] wins, int gold = 0, Action<ProfileClass> earlier = null, StandInServer server = null)
    {
        GamePlayer.Boot(install.DataPath, server == null ? Settings.With() : Settings.With(unplugged: false, serverUrl: server.Url));
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 600));
        // The profile is created offline unless a server is given, in which case it is an online
        // profile.
        var profile = ComSessionValues.CreateDefaultProfile(server == null, "Ana", "Lopez", string.Empty, "F",
            server == null ? AppConstants.EnumProfileMode.OFFLINE : AppConstants.EnumProfileMode.ONLINE);
        // A fixed id lets the server test find the uploaded profile as 40123456.
        if (server != null) profile.id = 40123456;
        var profileClass = ComSessionValues.CreateDefaultProfileClass(profile);
        // Hook for a test to change the profile before it is stored, such as giving card 37 (Cards
        // index 36) one unlocked copy.
        if (earlier != null) earlier(profileClass);
        Assert.True(ComSessionValues.DaoTools.Insert_ProfileClass(profileClass));
        bool loggedIn = false;
        // LogIn runs as a coroutine on the session tracker; its callback sets loggedIn, and
        // RunUntil keeps the player running until then or up to 300.
        SessionTracker.StaticInstance.StartCoroutine(ComSessionValues.LogIn(profile, () => loggedIn = true));
        Assert.True(GamePlayer.RunUntil(() => loggedIn, 300));
        foreach (int enemy in wins)
        {
            CommandInitGameValues.SetCurrentEnemy((GameConstants.EnumEnemies)enemy);
            ComSessionValues.AddEnemyDefeats(enemy);
            // The last enemy defeated only moves forward: wins {1, 2, 3} leave it at 3.
            if (GameValues.CurrentEnemy > GameValues.LastEnemyDefeated) CommandInitGameValues.SetLastEnemyDefeated(GameValues.CurrentEnemy);
        }
        ComSessionValues.IncreaseCurrentGold(gold);
        // The game save stores the wins and gold before the editor reads the profile.
        Assert.True(ComSessionValues.DaoTools.Update_CurrentUserInfo(AppConstants.EnumProfileSave.GAME));
        Visit();
        return profile.id;
    }

    static void Visit()
    {
        ComSceneSwitch.GoEditDeckGameScene();
        Assert.True(GamePlayer.RunUntilScene("sc_EditDeck_game", 5));
        // The condition never holds, so the scene runs for the whole budget before the test reads
        // it.
        GamePlayer.RunUntil(() => false, 2);
    }

    /// <summary>A press as a person makes it: only a shown, interactable button reacts.</summary>
    static bool Tap(Button button)
    {
        // A hidden or non-interactable button returns false without invoking, so tests can assert
        // that a control is disabled.
        if (!button.gameObject.activeInHierarchy || !button.interactable) return false;
        button.onClick.Invoke();
        return true;
    }

    static Button Child(Component owner, string path) { return owner.transform.Find(path).GetComponent<Button>(); }
    /// <summary>
    /// Card ids start at 1 and CardList at 0: card 37 is CardList[36].
    /// </summary>
    static bool TapCard(int id) { return Tap(Loader.CardList[id - 1].GetComponent<Button>()); }
    static bool TapSelected(string button) { return Tap(Child(Editor.UICardSelected, button + "/Button")); }
    /// <summary>
    /// Slots are counted from 0 here but named from Slot1, so TapSlot(5) taps Slot6.
    /// </summary>
    static bool TapSlot(int slot) { return Tap(GameObject.Find("Slot" + (slot + 1)).GetComponentInChildren<Button>()); }
    static bool TapSave() { return Tap(Child(Editor.SaveButton, "Button")); }
    static bool TapExit() { return Tap(GameObject.Find("ExitButton").GetComponent<Button>()); }
    /// <summary>
    /// The ten slots' card ids in order; an emptied slot reads 0.
    /// </summary>
    static int[] DeckSlots() { return Enumerable.Range(1, 10).Select(n => GameObject.Find("Slot" + n).GetComponent<EditorDeck_UIPlayerCardSlot>().CardID).ToArray(); }

    /// <summary>Copies unlocked and in the deck of a card, as stored on the profile's row.</summary>
    static (int unlocked, int inDeck) Stored(int profileId, int cardId)
    {
        // Reads the profile's card rows from the database rather than the session; Single throws
        // unless exactly one row has the id.
        var row = ComSessionValues.DaoTools.Select_ProfileClass_Clean(profileId).Cards.Single(c => c.id_card == cardId);
        return (row.counter_unblocks, row.counter_deck);
    }

    /// <summary>
    /// Waits up to 20 for the editor's change flag to clear, which the tests take as the save
    /// having finished.
    /// </summary>
    static bool Saved() { return GamePlayer.RunUntil(() => !Editor.ChangesToDeckDetected, 20); }

    [Fact]
    public void TheSavedDeckIsRebuiltEditedAndSavedOnlyWithTenCards()
    {
        using var install = new Install();
        // One win and one extra copy of card 37 stored before login.
        int id = OpenEditor(install, new[] { 1 }, earlier: p => p.Cards[36].counter_unblocks = 1);

        Assert.Equal("1 - Dragón Rojo", Loader.CardList[0].EditorName);
        Assert.Equal("60 - Gran Caballero", Loader.CardList[59].EditorName);
        // The starting deck fills all ten slots, with three copies of card 36.
        Assert.Equal(new[] { 32, 33, 34, 35, 35, 36, 36, 36, 38, 38 }, DeckSlots());
        Assert.Equal(1, Loader.CardList[36].Quantity);
        Assert.True(TapCard(37));
        // With every slot filled the add button does not react.
        Assert.False(TapSelected("BtnAddToDeck"));

        // Removing Slot6 (the first 36) shifts the later cards left and leaves the last slot at 0.
        Assert.True(TapSlot(5));
        Assert.Equal(new[] { 32, 33, 34, 35, 35, 36, 36, 38, 38, 0 }, DeckSlots());
        Assert.True(TapSave());
        Assert.True(Editor.WarningPopUp.gameObject.activeSelf);
        Assert.Equal(FEWER_THAN_TEN, Editor.WarningPopUp.GetComponentInChildren<Text>().text);
        Assert.True(Tap(Child(Editor.WarningPopUp, "Close")));
        // The add button stays inert for card 1.
        Assert.True(TapCard(1));
        Assert.False(TapSelected("BtnAddToDeck"));

        Assert.True(TapCard(37));
        Assert.True(TapSelected("BtnAddToDeck"));
        // The added card lands in the emptied last slot, and its available quantity drops from 1
        // to 0.
        Assert.Equal(37, DeckSlots()[9]);
        Assert.Equal(0, Loader.CardList[36].Quantity);
        // Until the save, the database still holds card 36 with 3 unlocked and 3 in the deck.
        Assert.Equal((3, 3), Stored(id, 36));
        Assert.True(TapSave());
        Assert.True(Saved());

        // After the save card 36 has 2 in the deck and card 37 has 1, both in the database and in
        // the session copy.
        Assert.Equal((3, 2), Stored(id, 36));
        Assert.Equal((1, 1), Stored(id, 37));
        Assert.Equal(1, SessionValues.CurrentUserInfo.Cards[36].counter_deck);
        // With nothing left to save, the save button is disabled.
        Assert.False(Child(Editor.SaveButton, "Button").interactable);
    }

    [Fact]
    public void GoldBuysACopyUntilItNoLongerCoversThePrice()
    {
        using var install = new Install();
        // 2500 gold against a price of 1000 allows two copies and leaves 500.
        int id = OpenEditor(install, new[] { 1 }, gold: 2500);
        var coins = Editor.UIPlayerCoins.GetComponentInChildren<Text>();
        Assert.Equal("2500", coins.text);

        for (int bought = 1; bought <= 2; bought++)
        {
            Assert.True(TapCard(37));
            Assert.Equal("1000", Editor.UICardSelected.transform.Find("_txtPrice").GetComponent<Text>().text);
            Assert.True(TapSelected("BtnBuyCard"));
            Assert.Equal(bought, Loader.CardList[36].Quantity);
        }
        Assert.Equal("500", coins.text);
        Assert.True(TapCard(37));
        // 500 no longer covers 1000, so the buy button is disabled and the gold and counter stay
        // unchanged.
        Assert.False(TapSelected("BtnBuyCard"));
        Assert.Equal(500, Loader.PlayerGold);
        Assert.Equal(2, Loader.CounterUnblocksList[36]);

        Assert.True(TapSave());
        Assert.True(Saved());
        // The save writes the reduced gold to the profile row; the bought copies are unlocked but
        // none of them is in the deck.
        Assert.Equal(500, new DaoProfile().dbo_Select(id).gold);
        Assert.Equal((2, 0), Stored(id, 37));
    }

    [Fact]
    public void LeavingWithChangesAsksToSaveOrDropThem()
    {
        using var install = new Install();
        int id = OpenEditor(install, new[] { 1 }, earlier: p => p.Cards[36].counter_unblocks = 1);
        var confirmation = Editor.ConfirmationPopUp;

        // Removing the first slot (card 32) leaves nine cards.
        Assert.True(TapSlot(0));
        Assert.True(TapExit());
        Assert.True(confirmation.gameObject.activeSelf);
        // Save-and-exit with nine cards closes the confirmation and shows the fewer-than-ten
        // warning instead of leaving.
        Assert.True(Tap(Child(confirmation, "SaveAndExit")));
        Assert.False(confirmation.gameObject.activeSelf);
        Assert.Equal(FEWER_THAN_TEN, Editor.WarningPopUp.GetComponentInChildren<Text>().text);
        Assert.True(Tap(Child(Editor.WarningPopUp, "Close")));
        Assert.True(TapCard(37));
        Assert.True(TapSelected("BtnAddToDeck"));
        Assert.True(TapExit());
        // With ten cards again, save-and-exit stores the deck and returns to the menu.
        Assert.True(Tap(Child(confirmation, "SaveAndExit")));
        Assert.True(GamePlayer.RunUntilScene("M_sc_Menu_game", 20));
        Assert.Equal((1, 0), Stored(id, 32));
        Assert.Equal((1, 1), Stored(id, 37));

        Visit();
        // On reload card 37 appears among the others in ascending id order, not in the slot where
        // it was added.
        Assert.Equal(new[] { 33, 34, 35, 35, 36, 36, 36, 37, 38, 38 }, DeckSlots());
        // Slot8 holds card 37; dropping it and leaving without a save must keep the stored deck.
        Assert.True(TapSlot(7));
        Assert.True(TapExit());
        Assert.True(Tap(Child(Editor.ConfirmationPopUp, "ExitWithoutSave")));
        Assert.True(GamePlayer.RunUntilScene("M_sc_Menu_game", 20));
        Assert.Equal((1, 1), Stored(id, 37));
        Assert.Equal(1, SessionValues.CurrentUserInfo.Cards[36].counter_deck);
    }

    [Fact]
    public void EachCollectionWonSinceTheLastVisitIsUnlockedOnce()
    {
        using var install = new Install();
        // Wins over enemies 1 to 3 leave two collections to unlock on this visit.
        int id = OpenEditor(install, new[] { 1, 2, 3 });
        var locks = Enumerable.Range(1, 6).Select(n => GameObject.Find("Lock" + n)).ToArray();
        // Deck scrolling is off while the unlocking plays.
        Assert.False(GameObject.Find("ScrollDeck").GetComponent<ScrollRect>().enabled);

        // Lock2 and Lock3 are locks[1] and locks[2]; Lock4 must remain.
        Assert.True(GamePlayer.RunUntil(() => !locks[1].activeSelf && !locks[2].activeSelf, 200));
        Assert.True(locks[3].activeSelf);
        Assert.True(GameObject.Find("ScrollDeck").GetComponent<ScrollRect>().enabled);
        Assert.True(SessionValues.CurrentUserInfo.IsDeckUnlock(GameConstants.EnumEnemies.AMUNET_SIRA));
        Assert.True(SessionValues.CurrentUserInfo.IsDeckUnlock(GameConstants.EnumEnemies.MAO_AN_XI));
        Assert.False(SessionValues.CurrentUserInfo.IsDeckUnlock(GameConstants.EnumEnemies.FERNANDO_FABBRI));

        Assert.True(TapExit());
        Assert.True(GamePlayer.RunUntilScene("M_sc_Menu_game", 20));
        // deck_unblocked is a bit mask; masking out bit 1 leaves 2 | 4 = 6 for the two collections
        // unlocked here.
        Assert.Equal(2 | 4, new DaoProfile().dbo_Select(id).deck_unblocked & ~1);

        Visit();
        // On the next visit the unlocked locks are not found as active objects, scrolling is on at
        // once and no unlock change is flagged.
        Assert.Null(GameObject.Find("Lock2"));
        Assert.Null(GameObject.Find("Lock3"));
        Assert.True(GameObject.Find("ScrollDeck").GetComponent<ScrollRect>().enabled);
        Assert.False(Editor.IsUnblockedDeckChanged);
    }

    [Fact]
    public void AfterTheFinalEnemyEveryCollectionUpToTheKnightsIsUnlocked()
    {
        using var install = new Install();
        // Seven wins, the last being the final enemy.
        OpenEditor(install, Enumerable.Range(1, 7).ToArray());

        Assert.True(GamePlayer.RunUntil(() => Enumerable.Range(2, 5).All(n => GameObject.Find("Lock" + n) == null), 400));
        // Bits 1 to 32 all set: 63 once bit 1 is forced on.
        Assert.Equal(1 + 2 + 4 + 8 + 16 + 32, SessionValues.CurrentUserInfo.Profile.deck_unblocked | 1);
    }

    [Fact]
    public void AnOnlineProfilesSavedDeckIsSentToTheServer()
    {
        using var install = new Install();
        using var server = new StandInServer(apiKey: "local-playstore-api-key");
        // Online profile with 1000 gold, exactly one copy of card 37 at price 1000.
        OpenEditor(install, new[] { 1 }, gold: 1000, server: server);
        int gold = Loader.PlayerGold;

        Assert.True(Buy(37));
        // The profile's stamps count whole seconds of the server's clock: a save within the second of the login's
        // upload reads as already sent. A person's save comes a moment later.
        System.Threading.Thread.Sleep(1000);
        Assert.True(TapSave());
        Assert.True(Saved());
        // The server's data is read under its own lock, the one shared with its request handling.
        lock (server.Data.Sync)
        {
            var ana = server.Data.FindProfile(40123456);
            Assert.Equal(gold - 1000, ana.Gold);
            // The uploaded list of unlocked cards carries card 37's entry.
            Assert.Contains("[37,1,0]", ana.CardsUnblocked);
        }
    }

    [Fact]
    public void EachRarityCapsTheCopiesAndSetsThePrice()
    {
        using var install = new Install();
        // 9000 gold: card 1 once and card 3 twice spend 8000, leaving 1000 for card 37.
        OpenEditor(install, new[] { 1 }, gold: 9000);

        Assert.True(Buy(1));
        Assert.False(Buy(1));
        Assert.True(Buy(3));
        Assert.True(Buy(3));
        Assert.False(Buy(3));
        // Card 36 is refused; the profile already holds three copies of it from the starting deck.
        Assert.False(Buy(36));
        Assert.Equal(1000, Loader.PlayerGold);
        Assert.True(Buy(37));
        // The second copy of card 37 is refused once the gold reaches 0.
        Assert.False(Buy(37));
        Assert.Equal(0, Loader.PlayerGold);
        Assert.Equal(new[] { 1, 2, 3, 1 }, new[] { 1, 3, 36, 37 }.Select(c => Loader.CounterUnblocksList[c - 1]));
    }

    static bool Buy(int card)
    {
        // The card itself must be tappable; the result says whether the buy button reacted.
        Assert.True(TapCard(card));
        return TapSelected("BtnBuyCard");
    }
}
