using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CardGameTests
{
    // Decks in their stored order (the inspector's shuffle off) so that each run deals the same hands.
    static readonly string NoShuffle = Settings.With(change: s =>
    {
        s["PlayerDeckLoad"] = new JsonObject { ["shuffle"] = false };
        s["AIDeckLoad"] = new JsonObject { ["shuffle"] = false };
    });

    /// <summary>Boots the player, logs a new local profile in as the program does and opens the game menu.</summary>
    static ProfileClass LogInAndOpenGameMenu(Install install, Action<ProfileClass> before = null)
    {
        GamePlayer.Boot(install.DataPath, NoShuffle);
        Assert.True(GamePlayer.RunUntilScene("M_03a_ProfilePlaystore", 600));
        var profile = ComSessionValues.CreateDefaultProfile(true, "Ana", "Rojas", "", "F", AppConstants.EnumProfileMode.OFFLINE);
        var profileClass = ComSessionValues.CreateDefaultProfileClass(profile);
        if (before != null) before(profileClass);
        Assert.True(ComSessionValues.DaoTools.Insert_ProfileClass(profileClass));
        bool logged = false;
        SessionTracker.StaticInstance.StartCoroutine(ComSessionValues.LogIn(profile, () => logged = true));
        Assert.True(GamePlayer.RunUntil(() => logged, 600));
        ComSceneSwitch.GoMenuGameScene();
        Assert.True(GamePlayer.RunUntilScene("M_sc_Menu_game", 60));
        return SessionValues.CurrentUserInfo;
    }

    static Button FindButton(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name && b.gameObject.activeInHierarchy);
    }

    /// <summary>A person's tap: only on a button that is on screen and enabled.</summary>
    static void Tap(string name)
    {
        Button button = null;
        Assert.True(Run(() => (button = FindButton(name)) != null && button.interactable, 30), name + " is not there to tap");
        button.onClick.Invoke();
    }

    static void Tap(Component card)
    {
        card.GetComponent<Button>().onClick.Invoke();
    }

    static bool Run(Func<bool> done, int frames = 3000) { return GamePlayer.RunUntil(done, frames); }

    static int AbilitiesUsed;

    /// <summary>Runs until the board's state machine has started (the states are statics that outlive a scene).</summary>
    static void EnterBoard()
    {
        State old = AppStateManager.state;
        Assert.True(Run(() => SceneManager.GetActiveScene().name == "sc_Board_game" && AppStateManager.state != old, 600));
    }

    static EnumGameState State { get { return AppStateManager.CurrentState; } }
    static BoardCardPositionLibrary Board { get { return BoardCardPositionLibrary.StaticInstance; } }

    /// <summary>Answers every channeling question, the right one while rightAnswers lasts.</summary>
    static void AnswerQuiz(int rightAnswers)
    {
        var quiz = UnityEngine.Object.FindObjectOfType<ChannelingLabelFill>();
        int total = quiz.TotalQuestions;
        for (int q = 0; q < total; q++)
        {
            AnswerContent answers = null;
            Assert.True(Run(() => (answers = UnityEngine.Object.FindObjectOfType<AnswerContent>()) != null && quiz.CurrentQuestion == q, 300));
            var item = answers.GetComponentsInChildren<AnswerItem>().First(a => a.IsCorrect == q < rightAnswers);
            Tap(item);
            Tap("BtnCheck");
            Tap(q < rightAnswers ? "BtnContinueGreen" : "BtnContinueRed");
            Assert.Null(FindButton("BtnContinueGreen") ?? FindButton("BtnContinueRed"));   // no second tap counts the answer again
        }
    }

    /// <summary>Taps each of the player's field cards and uses the ability its panel offers, picking targets.</summary>
    static int UseAbilities()
    {
        int used = 0;
        foreach (var card in Board.aFieldPlayerInfo.Where(c => c != null).ToList())
        {
            Tap(card);
            var ability = FindButton("BtnAbility");
            if (ability == null || !ability.interactable) { Tap("BtnClose"); continue; }
            ability.onClick.Invoke();
            used++;
            for (int picks = 0; GameValues.CurrentTargetingType != EnumTargetingType.None && picks < 5; picks++)
            {
                var target = Board.aFieldAIInfo.Concat(Board.aFieldPlayerInfo).Concat(Board.aHandPlayerInfo).FirstOrDefault(c => c != null && c.IsTargeteable);
                if (target != null) Tap(target); else BoardGameObjects.StaticInstance.AITarget.ListenerSelectedOverlay();
                Run(() => false, 2);
            }
        }
        return used;
    }

    /// <summary>The player's turn: draw, summon (an ability card first), use abilities, fight from the second turn on.</summary>
    static void PlayerTurn()
    {
        Assert.True(Run(() => State == EnumGameState.DrawCardPlayer || State == EnumGameState.SummonPlayer || State == EnumGameState.EndGame));
        if (State == EnumGameState.DrawCardPlayer)
        {
            // The deck's top card is the one drawn last, over the others.
            Tap(Board.deckContenerPlayer.GetChild(Board.deckContenerPlayer.childCount - 1));
            Assert.True(Run(() => State != EnumGameState.DrawCardPlayer));
        }
        if (State == EnumGameState.EndGame) return;
        var phases = PhaseControlDisplayAndListener.StaticInstance;
        var hand = Board.aHandPlayerInfo.Where(c => c != null).OrderByDescending(c => c.HasAbility).FirstOrDefault();
        if (hand != null && Board.NCardsInField(EnumTurns.Player) < 5)
        {
            Tap(hand);
            Tap("BtnSummon");
            Assert.True(Run(() => hand.CardLocation == Info.Location.Field && (phases.canEndTurn || phases.canBattle)));
        }
        Assert.True(Run(() => phases.canEndTurn || phases.canBattle));
        AbilitiesUsed += UseAbilities();
        Tap(phases.canBattle ? "BtnBattle" : "BtnEndTurn");
    }

    /// <summary>Plays turns until the match ends; the AI plays its own.</summary>
    static int PlayMatch(int maxTurns = 40)
    {
        int turns = 0;
        while (State != EnumGameState.EndGame && turns++ < maxTurns)
        {
            Assert.True(Run(() => (GameValues.CurrentTurn == EnumTurns.Player && (State == EnumGameState.DrawCardPlayer || State == EnumGameState.SummonPlayer)) || State == EnumGameState.EndGame, 6000), "stuck in " + State);
            if (State != EnumGameState.EndGame) PlayerTurn();
            Assert.True(Run(() => GameValues.CurrentTurn == EnumTurns.AI || State == EnumGameState.EndGame, 6000), "stuck in " + State);
        }
        return turns;
    }

    /// <summary>A profile whose enemies up to lastDefeated are won once.</summary>
    static Action<ProfileClass> Defeated(int lastDefeated, int strongDeckCard = 0)
    {
        return p =>
        {
            p.Enemies.FindAll(e => e.id_enemy <= lastDefeated).ForEach(e => e.counter_defeats = 1);
            if (strongDeckCard == 0) return;
            p.Cards.ForEach(c => c.counter_deck = 0);
            var card = p.Cards.Find(c => c.id_card == strongDeckCard);
            card.counter_deck = card.counter_unblocks = 10;
        };
    }

    [Fact]
    public void DefeatedEnemiesUnlockTheNextAndTheChoicePlaysItsIntroBeforeTheQuiz()
    {
        using var install = new Install();
        LogInAndOpenGameMenu(install, Defeated(1));
        Assert.Equal(GameConstants.EnumEnemies.T_HAYDEN, GameValues.LastEnemyDefeated);
        Tap("BtnDuel");
        Assert.True(GamePlayer.RunUntilScene("sc_SelectEnemy_game", 60));
        Run(() => false, 2);
        Assert.True(FindButton("BtnEnemy2").interactable);
        Assert.False(FindButton("BtnEnemy3").interactable);
        Tap("BtnEnemy2");
        Assert.Equal(GameConstants.EnumEnemies.AMUNET_SIRA, GameValues.CurrentEnemy);
        Assert.True(GamePlayer.RunUntilScene("Video", 60));
        Assert.True(GamePlayer.RunUntilScene("sc_Canalization_game", 60));
        Assert.EndsWith("Amunet_AF.mp4", EngineHost.PlayedMovies.Single());
        // Amunet is not beaten yet, so its intro cannot be skipped.
        Assert.False(GameValues.CurrentEnemyIsAlreadyDefeated);
    }

    [Fact]
    public void TheChannelingQuizAsksOneQuestionPerAbilityCardAndPaysEachRightAnswer()
    {
        using var install = new Install();
        LogInAndOpenGameMenu(install);
        Tap("BtnDuel");
        Assert.True(GamePlayer.RunUntilScene("sc_Canalization_game", 60));
        Assert.Empty(EngineHost.PlayedMovies);
        var quiz = UnityEngine.Object.FindObjectOfType<ChannelingLabelFill>();
        // The starting deck holds five ability cards: 32, 33, 34 and two 35.
        Assert.Equal(5, quiz.TotalQuestions);
        var tutorialAssignments = new DaoAssignment().dbo_Select_All().FindAll(a => a.difficulty == 1).Select(a => a.id).ToList();
        Assert.All(GameValues.LCanalizationExercises, e => Assert.Contains(e.IdAssignment, tutorialAssignments));
        for (int i = 0; i < 3; i++) Tap("BtnTutorial");
        AnswerQuiz(3);
        EnterBoard();
        Assert.Equal(3, GameValues.ChannelingPoints);
    }

    [Fact]
    public void AMatchAgainstAmunetIsPlayedTurnByTurnToItsEnd()
    {
        using var install = new Install();
        // A deck of five Dragón Rojo (deal 3 damage) and five Caballero Sagrado (immunity), the knights in hand.
        LogInAndOpenGameMenu(install, p =>
        {
            Defeated(1)(p);
            p.Cards.ForEach(c => c.counter_deck = c.id_card == 1 || c.id_card == 51 ? 5 : 0);
        });
        Tap("BtnDuel");
        Tap("BtnEnemy2");
        Assert.True(GamePlayer.RunUntilScene("sc_Canalization_game", 120));
        AnswerQuiz(5);
        EnterBoard();
        Assert.True(Run(() => GameValues.PlayerDeck != null && GameValues.AIDeck != null && State != EnumGameState.None, 5));
        Assert.Equal(new[] { 21, 23, 23, 24, 24, 26, 26, 26, 27, 27 }, GameValues.AIDeck.Select(c => c.CardInfo.ID));
        AbilitiesUsed = 0;
        PlayMatch();
        Assert.Equal(EnumGameState.EndGame, State);
        Assert.True(AbilitiesUsed > 0);
        Assert.Equal(5 - AbilitiesUsed, GameValues.ChannelingPoints);
        Assert.Contains(GameValues.AIDeck, c => c.CardLocation == Info.Location.Field || c.CardLocation == Info.Location.Graveyard);
        bool playerWon = GameValues.CurrentAILifePoints == 0 || BoardGameObjects.StaticInstance.AreAllAICardsInGraveyard();
        bool aiWon = GameValues.CurrentPlayerLifePoints == 0 || BoardGameObjects.StaticInstance.AreAllPlayerCardsInGraveyard();
        Assert.True(playerWon ^ aiWon);
        Assert.True(BoardGameObjects.StaticInstance.EndGamePanelDisplay.gameObject.activeSelf);
    }

    [Fact]
    public void AWinIsRecordedPaidAndSavedAndUnlocksTheNextEnemy()
    {
        using var install = new Install();
        // Ten Gran Caballero (5/7, no ability): no channeling question, straight to the board.
        var user = LogInAndOpenGameMenu(install, Defeated(0, 60));
        Tap("BtnDuel");
        EnterBoard();
        ReadGuideUntilSkip();
        Assert.False(GameValues.TutorialGuideActivated);
        PlayMatch();
        Assert.False(BoardGameObjects.StaticInstance.tutorialGuideDisplay.gameObject.activeSelf);
        Assert.Equal(0, GameValues.CurrentAILifePoints == 0 ? 0 : BoardGameObjects.StaticInstance.AICardsInGraveyard - 10);
        var panel = BoardGameObjects.StaticInstance.EndGamePanelDisplay;
        Assert.Equal("200", FindText(panel, "_txtCoinReward"));
        Assert.Equal(200, user.Profile.gold);
        Assert.Equal(GameConstants.EnumEnemies.T_HAYDEN, GameValues.LastEnemyDefeated);
        Assert.True(Run(() => new DaoProfile().dbo_Select(user.Profile.id).gold == 200, 30));
        Assert.Equal(1, new DaoEnemies_defeated().dbo_Select_ByProfileIdAndEnemyId(user.Profile.id, 1).counter_defeats);
        Assert.Null(FindButton("BtnContestContinueWin"));
        Tap("BtnContinue");
        Assert.True(GamePlayer.RunUntilScene("M_sc_Menu_game", 60));
        Tap("BtnDuel");
        Assert.True(GamePlayer.RunUntilScene("sc_SelectEnemy_game", 60));
        Tap("BtnEnemy2");
    }

    /// <summary>
    /// Typed at the console, a draw takes the top card of the deck (a tap reaches no other card of the pile), and
    /// a later turn's draw leads on to the summon.
    /// </summary>
    [Fact]
    public void TypedDrawsTakeTheTopCardOfTheDeckTurnAfterTurn()
    {
        using var install = new Install();
        LogInAndOpenGameMenu(install, Defeated(0, 60));
        Tap("BtnDuel");
        EnterBoard();
        ReadGuideUntilSkip();
        var deck = Board.deckContenerPlayer;
        var cards = Enumerable.Range(0, deck.childCount).Select(i => deck.GetChild(i).GetComponent<Info>()).ToArray();
        var screen = new System.IO.StringWriter();
        try
        {
            Commands.Play(new System.IO.StringReader(string.Join("\n", "press " + cards[0].name, "press " + cards[9].name,
                "press " + cards[5].name, "press BtnSummon", "press BtnEndTurn", "wait 600", "press " + cards[4].name)), screen);
        }
        finally { GamePlayer.AnswerPopups = true; }
        Assert.Contains("no button " + cards[0].name, screen.ToString().Split('\n'));
        Assert.Equal(Info.Location.Field, cards[5].CardLocation);
        Assert.Equal(Info.Location.Hand, cards[4].CardLocation);
        Assert.Equal(EnumGameState.SummonPlayer, State);
        // A tap on the player's deck during the enemy's draw gives the enemy none of the player's cards.
        CommandBoardStateSwitch.GoStateDrawCardAI();
        Tap(cards[3]);
        Assert.Equal(Info.Location.Deck, cards[3].CardLocation);
    }

    [Fact]
    public void TheFinalEnemysDefeatPlaysTheClosingVideoAndCompletesTheAdventure()
    {
        using var install = new Install();
        var user = LogInAndOpenGameMenu(install, Defeated(6, 60));
        Tap("BtnDuel");
        Tap("BtnEnemy7");
        EnterBoard();
        Assert.EndsWith("Hayden_nina_AF.mp4", EngineHost.PlayedMovies.Single());
        PlayMatch();
        Assert.True(GameValues.CurrentAILifePoints == 0 || BoardGameObjects.StaticInstance.AreAllAICardsInGraveyard(), "lost " + GameValues.CurrentPlayerLifePoints + " " + BoardGameObjects.StaticInstance.PlayerCardsInGraveyard);
        Assert.True(Run(() => SceneManager.GetActiveScene().name == "sc_Board_game" && BoardGameObjects.StaticInstance.EndGamePanelDisplay.gameObject.activeSelf, 300));
        Assert.EndsWith("Oraculo_Final.mp4", EngineHost.PlayedMovies[1]);
        Assert.Equal(EnumGameState.EndGame, State);
        Assert.True(user.IsAventureCompleted);
        Assert.Equal(100 * 2, user.Profile.gold);
    }

    static string FindText(Component panel, string field)
    {
        var text = Scenes.Get<Text>(panel, field);
        return text.gameObject.activeSelf ? text.text : null;
    }

    /// <summary>Skips the tutorial on its first screen.</summary>
    static void ReadGuideUntilSkip()
    {
        Assert.True(Run(() => FindButton("BtnSkipTutorial") != null, 600));
        Tap("BtnSkipTutorial");
    }

    /// <summary>Presses the guide's Continue until it closes; the number of screens it showed.</summary>
    static int ReadGuide()
    {
        var guide = BoardGameObjects.StaticInstance.tutorialGuideDisplay;
        Assert.True(Run(() => guide.gameObject.activeSelf && FindButton("BtnContinue") != null), "no guide in " + State);
        int screens = 0;
        while (guide.gameObject.activeSelf) { Tap("BtnContinue"); screens++; }
        return screens;
    }

    static void DrawAndSummon(int handSlot)
    {
        Tap(Board.deckContenerPlayer.GetChild(Board.deckContenerPlayer.childCount - 1));
        Assert.True(Run(() => State == EnumGameState.SummonPlayer));
        Tap(Board.aHandPlayerInfo[handSlot]);
        Tap("BtnSummon");
    }

    [Fact]
    public void TheTutorialGuidesTheFirstDuelAgainstHayden()
    {
        using var install = new Install();
        LogInAndOpenGameMenu(install);
        Tap("BtnDuel");
        Assert.True(GamePlayer.RunUntilScene("sc_Canalization_game", 60));
        for (int i = 0; i < 3; i++) Tap("BtnTutorial");
        AnswerQuiz(5);
        EnterBoard();
        var groups = new List<int> { ReadGuide(), ReadGuide() };   // the duel's start, then the draw
        Tap(Board.deckContenerPlayer.GetChild(Board.deckContenerPlayer.childCount - 1));
        groups.Add(ReadGuide());                                  // the summon phase
        var card = Board.aHandPlayerInfo[3];
        Tap(card);
        groups.Add(ReadGuide());                                  // the card's panel, then the fifth group
        Tap(card);
        Tap("BtnSummon");
        groups.Add(ReadGuide());                                  // the end of the first turn
        Tap("BtnEndTurn");
        groups.Add(ReadGuide());                                  // the AI's summon, made after it
        Assert.True(Run(() => Board.NCardsInField(EnumTurns.AI) == 1));
        groups.Add(ReadGuide());                                  // the AI's end of turn
        groups.Add(ReadGuide());                                  // the player's second turn
        DrawAndSummon(0);
        groups.Add(ReadGuide());                                  // the battle
        Tap("BtnBattle");
        groups.Add(ReadGuide());                                  // once the AI's card is in its graveyard
        Assert.Equal(new[] { 3, 2, 4, 8, 3, 2, 2, 1, 6, 2 }, groups);
        Assert.False(GameValues.TutorialGuideActivated);
        Tap("BtnEndTurn");
        PlayMatch();
        Assert.Equal(EnumGameState.EndGame, State);
    }

    /// <summary>The tutorial's board with ten Gran Caballero (no quiz), waiting on the guide's first screen.</summary>
    static void OpenWaitingBoard(Install install)
    {
        LogInAndOpenGameMenu(install, Defeated(0, 60));
        Tap("BtnDuel");
        EnterBoard();
        Assert.True(Run(() => FindButton("BtnSkipTutorial") != null, 300));
    }

    static Info Place(Info card, int lane, int attack, int resistance)
    {
        card.Attack = attack;
        card.Resistance = resistance;
        card.CardLocation = Info.Location.Field;
        card.PositionInField = lane;
        (card.Owner == EnumTurns.AI ? Board.aFieldAIInfo : Board.aFieldPlayerInfo)[lane] = card;
        (card.Owner == EnumTurns.AI ? Board.aFieldAIPositionIsUsed : Board.aFieldPlayerPositionIsUsed)[lane] = true;
        return card;
    }

    [Fact]
    public void EachLaneFightsByItsKeywordsAndTheAIForeseesTheRound()
    {
        using var install = new Install();
        OpenWaitingBoard(install);
        var ai = GameValues.AIDeck.Take(5).ToArray();
        var player = GameValues.PlayerDeck.Take(5).ToArray();
        Place(ai[0], 0, 5, 3).HasTrample = true;            // 2 spills over the blocker
        Place(player[0], 0, 2, 2);
        Place(ai[1], 1, 4, 2).HasFirstStrike = true;        // kills first, takes nothing
        Place(player[1], 1, 3, 4);
        Place(ai[2], 2, 3, 3);                              // a frozen blocker lets all through
        Place(player[2], 2, 5, 5).CardStat = Info.Stat.frozen;
        Place(ai[3], 3, 2, 2).HasUnblockable = true;
        Place(player[3], 3, 4, 4);
        Place(ai[4], 4, 1, 1);                              // immunity takes one hit
        Place(player[4], 4, 6, 6).HasInmunity = true;
        // For the AI: 3+4 (trample, a 2/2 destroyed), 3+4 (a 3/4 destroyed), 3, 2, -2 (its 1/1 lost).
        Assert.Equal(17, BoardGameObjects.StaticInstance.AI.aiLibrary.aiCombat.ResultOfAllCombats(ai.ToList(), player.ToList()));

        GameValues.CurrentTurn = EnumTurns.AI;
        new FieldsCombat(ai, player);
        for (int i = 0; i < 5; i++)   // as StateCombatAI applies the round when the attacks end
        {
            ai[i].GetComponent<UI_Card>().ApplyCombatDamage();
            if (!player[i].IsFrozen() && !ai[i].HasUnblockable) player[i].GetComponent<UI_Card>().ApplyCombatDamage();
        }
        Assert.Equal(new[] { 1, 2, 3, 2, 0 }, ai.Select(c => c.Resistance));
        Assert.Equal(new[] { 0, 0, 5, 4, 6 }, player.Select(c => c.Resistance));
        Assert.False(player[4].HasInmunity);
        Assert.Equal(20 - 3 - 3 - 2, GameValues.CurrentPlayerLifePoints);
        Assert.Equal(20, GameValues.CurrentAILifePoints);
    }

    [Fact]
    public void TheAIUsesItsAbilitiesOnTheStrongestTargetsAndSummonsItsCombos()
    {
        using var install = new Install();
        OpenWaitingBoard(install);
        GameValues.CurrentTurn = EnumTurns.AI;
        var ai = GameValues.AIDeck;
        var player = GameValues.PlayerDeck;
        Place(player[0], 0, 2, 2);
        Place(player[1], 1, 5, 3);
        Place(ai[0], 0, 1, 4).WithAbility(GameConstants.EnumAbilities.FREEZE_ONE_TARGET);
        Place(ai[1], 1, 2, 2).WithAbility(GameConstants.EnumAbilities.TARGET_INMUNITY_TO_ALLY);
        Place(ai[2], 2, 4, 1).WithAbility(GameConstants.EnumAbilities.BUFF_SELF);
        Place(ai[3], 3, 1, 1).WithAbility(GameConstants.EnumAbilities.TARGET_FREEZE_UP_TO_TWO);
        var library = BoardGameObjects.StaticInstance.AI.aiLibrary;
        library.aiAbility.CardsActiveAbilities(Board.FieldAICardsList(), Board.FieldPlayerCardsList());
        Assert.True(player[1].IsFrozen());                  // the 5-attack card first, then the other by the second freeze
        Assert.True(player[0].IsFrozen());
        Assert.True(ai[2].HasInmunity);                     // the ally with the highest attack
        Assert.Equal(CardAbility.AbilityState.Inactive, ai[2].GetComponent<CardAbility>().CardAbilityState);   // BUFF_SELF would cost its last point
        Run(() => false, 1);                                // the freeze of two ends its picking
        Assert.Equal(EnumTargetingType.None, GameValues.CurrentTargetingType);
        Assert.Equal(CardAbility.AbilityState.Used, ai[3].GetComponent<CardAbility>().CardAbilityState);
        // Three points of damage destroy the strongest card they can; at 3 life left they would go to the player.
        Place(ai[4], 4, 1, 1).WithAbility(GameConstants.EnumAbilities.DEAL_DAMAGE_ONE_TARGET);
        library.aiAbility.CardsActiveAbilities(Board.FieldAICardsList(), Board.FieldPlayerCardsList());
        Assert.True(Run(() => player[1].CardLocation == Info.Location.Graveyard, 60));
        Assert.Equal(Info.Location.Field, player[0].CardLocation);
        Assert.Equal(20, GameValues.CurrentPlayerLifePoints);
        // Three points against one point of resistance send the card to the graveyard once.
        int dead = BoardGameObjects.StaticInstance.PlayerCardsInGraveyard;
        Place(player[2], 2, 1, 1).GetComponent<UI_Card>().DirectDamageStateShow(3);
        Assert.True(Run(() => player[2].CardLocation == Info.Location.Graveyard, 60));
        Assert.Equal(dead + 1, BoardGameObjects.StaticInstance.PlayerCardsInGraveyard);

        // Fernando plays his strongest combo in hand (11, 12 and 13: "Combo Supremo" with allies); others judge the lane.
        var hand = new List<Info> { ai[5], ai[6], ai[7], ai[8] };
        int[] ids = { 16, 13, 12, 11 };
        for (int i = 0; i < 4; i++) hand[i].GetComponent<DB_CardInfo>().InitializeValues(ids[i]);
        var field = new List<Info> { null, null, null, null, null };
        CommandInitGameValues.SelectAIToDuel(GameConstants.EnumEnemies.FERNANDO_FABBRI);
        Assert.Equal(11, library.aiSummon.SelectCardToSummon(hand, field, new List<Info> { player[0] }).CardInfo.ID);
        hand.RemoveAt(3);
        Assert.Equal(12, library.aiSummon.SelectCardToSummon(hand, field, new List<Info> { player[0] }).CardInfo.ID);
        CommandInitGameValues.SelectAIToDuel(GameConstants.EnumEnemies.T_HAYDEN);
        // Against a 2/2: the 5/4 kills it and survives its blow (16 is a 2/2, 13 a 3/3).
        Assert.Equal(12, library.aiSummon.SelectCardToSummon(hand, field, new List<Info> { player[0] }).CardInfo.ID);
        Assert.Null(library.aiSummon.SelectCardToSummon(new List<Info> { null, null }, field, field));
    }

    [Fact]
    public void ASideLeftWithoutCardsLosesWhenACardReachesTheGraveyardAtItsEndOfTurn()
    {
        foreach (var side in new[] { EnumTurns.Player, EnumTurns.AI })
        {
            using var install = new Install();
            OpenWaitingBoard(install);
            // Nothing is drawn yet: the side holds no card in hand or on the field.
            if (side == EnumTurns.Player) CommandBoardStateSwitch.GoStateEndTurnPlayer(); else CommandBoardStateSwitch.GoStateEndTurnAI();
            AppStateManager.state.OnCallback(EnumGameState.CombatPlayer, Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback);
            Assert.Equal(EnumGameState.EndGame, State);
            var panel = BoardGameObjects.StaticInstance.EndGamePanelDisplay;
            Assert.Equal(GameConstants.Messages.GetResultTip(side == EnumTurns.AI, GameConstants.EnumEnemies.T_HAYDEN), FindText(panel, side == EnumTurns.AI ? "_txtTipWin" : "_txtTipLose"));
        }
    }
}

static class CardTestExtensions
{
    /// <summary>Gives a card an ability not used yet, as a deck card with it starts.</summary>
    public static void WithAbility(this Info card, GameConstants.EnumAbilities ability)
    {
        var cardAbility = card.GetComponent<CardAbility>();
        cardAbility.AbilityID = ability;
        cardAbility.CardAbilityState = CardAbility.AbilityState.Inactive;
    }
}
