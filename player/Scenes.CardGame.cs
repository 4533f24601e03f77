// The card game's scenes: the game menu, the enemy choice, the video, the channeling quiz and the board.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterCardGame(Dictionary<string, Action> scenes)
    {
        scenes["M_sc_Menu_game"] = MenuGame;
        scenes["sc_SelectEnemy_game"] = SelectEnemy;
        scenes["Video"] = Video;
        scenes["sc_Canalization_game"] = Canalization;
        scenes["sc_Board_game"] = () => Board(false);
    }

    /// <summary>
    /// Like Add, but init sets the scene's references (and adds the object's other components) first; the
    /// references of the object's own components left empty then get blank engine objects.
    /// </summary>
    public static T CardGameObject<T>(string name, Transform parent, Action<T> init = null, bool active = true) where T : Component
    {
        // The object stays inactive while it is built, so its components' Awake and OnEnable wait
        // until init and the fill are done.
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        var component = go.AddComponent<T>();
        if (init != null) init(component);
        // Only components on this object itself, and only those from the game's assembly, get
        // blanks. Engine components and children's scripts are left as they are.
        foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            if (mb.gameObject == go && mb.GetType().Assembly == typeof(GameValues).Assembly) EngineHost.FillSerializedFields(mb);
        // Settings go on after the blanks, so a blank never replaces a set value.
        GamePlayer.ApplySettings(component);
        // With active false, the component wakes only when something later activates the object.
        go.SetActive(active);
        return component;
    }

    /// <summary>A button object wired in the editor to the given handler.</summary>
    public static Button CardGameButton(Transform parent, string name, UnityAction onClick, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // A null handler leaves the button with no listener.
        if (onClick != null) button.onClick.AddListener(onClick);
        go.SetActive(active);
        return button;
    }

    /// <summary>
    /// An inactive image object, for popups and overlays that the game shows later.
    /// </summary>
    static GameObject CardGameInactive(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<Image>();
        go.SetActive(false);
        return go;
    }

    static void MenuGame()
    {
        var canvas = Canvas().transform;
        var editDeck = CardGameObject<OM_ShaderManager>("BtnEditDeck", canvas, s =>
        {
            Set(s, "_imgComponent", s.GetComponent<Image>());
            s.gameObject.AddComponent<Button>();
        });
        var back = CardGameObject<ReturnButton>("BtnReturn", canvas);
        var menu = CardGameObject<MenuGameBtnsListener>("MenuGameBtnsListener", canvas, m =>
        {
            Set(m, "_refBtnEditDeck", editDeck.gameObject);
            Set(m, "_refReturnButton", back);
        });
        // The Button is added after the object is already active, so the component cannot have
        // found it while waking.
        back.gameObject.AddComponent<Button>().onClick.AddListener(back.OnClick);
        editDeck.GetComponent<Button>().onClick.AddListener(menu.ListenerGoEditDeckScreen);
        CardGameButton(canvas, "BtnDuel", menu.ListenerGoSelectEnemyScreen);
    }

    /// <summary>One locked button per enemy after the tutorial (Amunet .. Hayden), each choosing its enemy.</summary>
    static void SelectEnemy()
    {
        var canvas = Canvas().transform;
        // ReturnButton is added during init, so it is on the object before the listener wakes.
        var listener = CardGameObject<SelectEnemyBtnListener>("SelectEnemyBtnListener", canvas, l => l.gameObject.AddComponent<ReturnButton>());
        CardGameObject<Unlock_AI>("Unlock_AI", canvas, u =>
        {
            var images = new Image[6];
            var sprites = new Sprite[6];
            for (int i = 0; i < 6; i++)
            {
                // Declared inside the loop, so each button's handler keeps its own enemy. For
                // example, i = 0 chooses AMUNET_SIRA and i = 5 chooses the fifth value after it.
                int enemy = i + (int)GameConstants.EnumEnemies.AMUNET_SIRA;
                var button = CardGameButton(u.transform, "BtnEnemy" + enemy, () => listener.ListenerGoToDuel(enemy));
                // Every button starts locked. images[i] and sprites[i] belong to the same button.
                button.interactable = false;
                images[i] = button.GetComponent<Image>();
                sprites[i] = new Sprite();
            }
            Set(u, "_AI_Players", images);
            Set(u, "_UnlockedSprites", sprites);
        });
    }

    static void Video()
    {
        CardGameObject<MoviePlayer>("MoviePlayer", Canvas().transform, m =>
        {
            // Both flags are set before the player wakes, so it starts playing at once and changes
            // scene at the end.
            m.OnStartPlay = true;
            m.OnEndChangeScene = true;
        });
    }

    static void Canalization()
    {
        var canvas = Canvas().transform;
        var exercise = CardGameObject<ExerciseUI>("ExerciseUI", canvas, e =>
        {
            // These three buttons get no handler here.
            Set(e, "_refBtnCheck", CardGameButton(e.transform, "BtnCheck", null).gameObject);
            Set(e, "_refBtnCntRed", CardGameButton(e.transform, "BtnContinueRed", null).gameObject);
            Set(e, "_refBtnCntGreen", CardGameButton(e.transform, "BtnContinueGreen", null).gameObject);
            GameObject answers = CardGameAnswers();
            // One answers view serves all three answer layouts.
            foreach (var field in new[] { "_refAnsGUI_Text_Vert", "_refAnsGUI_Img_Horz", "_refAnsGUI_Input_Unique" }) Set(e, field, answers);
        });
        CardGameObject<ChannelingLabelFill>("ChannelingLabelFill", canvas, c => Set(c, "_refExerciseUI", exercise));
        // The exit listener is added during init, so GetComponent finds it on the same object.
        var exit = CardGameObject<ReturnButton>("BtnReturn", canvas, r => r.gameObject.AddComponent<ListenerBtnExitChanelling>());
        exit.gameObject.AddComponent<Button>().onClick.AddListener(exit.OnClick);
        var exitListener = exit.GetComponent<ListenerBtnExitChanelling>();
        var warning = CardGameInactive(canvas, "PopupWarning");
        Set(exitListener, "_popUpWarning", warning);
        CardGameButton(warning.transform, "Agree", exitListener.ExitChanelling);
        CardGameButton(warning.transform, "Cancel", exitListener.HidePopup);
        CardGameObject<ListenerBtnTutorialCanalization>("ListenerBtnTutorialCanalization", canvas, l =>
        {
            Set(l, "_btnTutorial", CardGameButton(l.transform, "BtnTutorial", l.OnClickTutorial));
            // The phase animation hangs under the canvas, not under the listener. It starts
            // inactive.
            Set(l, "_channielingPhaseAnimation", CardGameInactive(canvas, "ChannelingPhaseAnimation"));
        });
        CardGameObject<LoadBGMChanneling>("LoadBGMChanneling", canvas);
    }

    /// <summary>The answers' view: its items are buttons that pick the answer (AnswerItem.OnClick).</summary>
    static GameObject CardGameAnswers()
    {
        var item = Prefabs.CardGameBare<AnswerItem>("AnswerItem", "_refImage", "_refInput");
        // The item's Button is added after it is built, and each click calls that item's OnClick.
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnClick);
        var content = Prefabs.CardGameBare<AnswerContent>("AnswerContent", "_refRealContainerOptional");
        Set(content, "_prefAnswerItemGO", item.gameObject);
        return content.gameObject;
    }

    /// <summary>
    /// The board. The deck loaders come before StateManagerInit, so that their Start builds the decks before
    /// the state machine starts (the original's script execution order). The end panel's contest continue
    /// buttons start hidden; only the plain duel's panel has the continue button back to the game menu.
    /// </summary>
    static void Board(bool contest)
    {
        var canvas = Canvas().transform;
        var positions = CardGameObject<BoardCardPositionLibrary>("BoardCardPositionLibrary", canvas, l =>
        {
            // Player rows sit below the centre (negative y) and the AI's rows sit above it.
            l.aHandPlayerPositions = CardGameSlots(l.transform, "HandPlayer", -300);
            l.aHandAIPositions = CardGameSlots(l.transform, "HandAI", 300);
            l.aFieldPlayerPositions = CardGameSlots(l.transform, "FieldPlayer", -100);
            l.aFieldAIPositions = CardGameSlots(l.transform, "FieldAI", 100);
            l.handContenerPlayer = CardGameArea(l.transform, "HandContenerPlayer", 0, -300);
            l.handContenerAI = CardGameArea(l.transform, "HandContenerAI", 0, 300);
            l.deckContenerPlayer = CardGameArea(l.transform, "DeckContenerPlayer", 500, -300);
            l.deckContenerAI = CardGameArea(l.transform, "DeckContenerAI", 500, 300);
            l.PlayerGraveyard = CardGameArea(l.transform, "PlayerGraveyard", -500, -200);
            l.AIGraveyard = CardGameArea(l.transform, "AIGraveyard", -500, 200);
        });
        // The phase label, the card info, the end panel and the guide start inactive until the
        // game shows them.
        var label = CardGameObject<BoardPhaseLabelDisplay>("PhaseLabel", canvas, l =>
        {
            l.gameObject.AddComponent<PhaseAnimation>().label = l;
            Set(l, "animComponent", AnimationClipStandIn.On(l.gameObject, "StopAnim", 1f).animator);
        }, false);
        var info = CardGameObject<CardInfoDisplay>("CardInfoDisplay", canvas, d =>
        {
            Set(d, "_uiBtnSummon", CardButton(d.transform, "BtnSummon", d.ListenerSummon));
            Set(d, "_uiBtnAbility", CardButton(d.transform, "BtnAbility", d.ListenerAbility));
            Set(d, "_uiCardDescription", CardGameObject<UI_CardDescriptionTextDisplay>("CardDescription", d.transform));
            CardGameButton(d.transform, "BtnClose", d.ListenerHideThisShit);
        }, false);
        var end = CardGameObject<EndGamePanelDisplay>("EndGamePanel", canvas, e =>
        {
            Set(e, "_btnContestContinueWin", CardGameButton(e.transform, "BtnContestContinueWin", null, false));
            Set(e, "_btnContestContinueLose", CardGameButton(e.transform, "BtnContestContinueLose", null, false));
        }, false);
        var exit = CardGameObject<ReturnButton>("BoardBtnListeners", canvas, r => r.gameObject.AddComponent<BoardBtnListeners>());
        var exitListener = exit.GetComponent<BoardBtnListeners>();
        exit.gameObject.AddComponent<Button>().onClick.AddListener(exitListener.ListenerExitGame);
        // Only the plain duel gets this button. For a contest the board leaves the panel's contest
        // buttons without listeners.
        if (!contest) CardGameButton(end.transform, "BtnContinue", exitListener.ExitGameNoConfirmation);
        var popup = CardGameInactive(canvas, "ConfirmationPopup");
        CardGameButton(popup.transform, "Agree", exitListener.ConfirmButton);
        CardGameButton(popup.transform, "Cancel", exitListener.RejectButton);
        var guide = CardGameObject<TutorialGuideDisplay>("TutorialGuideDisplay", canvas, g =>
        {
            Set(g, "_refBtnSkipTutorial", CardGameButton(g.transform, "BtnSkipTutorial", g.ListenerSkipTutorial).gameObject);
            Set(g, "_refBtnContinue", CardGameButton(g.transform, "BtnContinue", g.ListenerNextImg).gameObject);
        }, false);
        var phases = CardGameObject<PhaseControlDisplayAndListener>("PhaseControl", canvas);
        CardGameButton(phases.transform, "BtnBattle", phases.ListenerCombat);
        CardGameButton(phases.transform, "BtnEndTurn", phases.ListenerEndTurn);
        CardGameObject<BoardGameObjects>("BoardGameObjects", canvas, b =>
        {
            b.PhaseDisplay = label;
            b.InfoDisplay = info;
            // These are built inside BoardGameObjects' init, so they are awake before
            // BoardGameObjects itself wakes.
            b.AI = CardGameObject<AIInit>("AI", canvas);
            b.lifeBarPlayer = CardGameObject<LifeBarDisplay>("LifeBarPlayer", canvas);
            b.lifeBarAI = CardGameObject<LifeBarDisplay>("LifeBarAI", canvas);
            b.MagicPointsDisplay = CardGameObject<MagicPointsDisplay>("MagicPoints", canvas);
            b.PlayerTarget = CardGameAvatar(canvas, "PlayerAvatar");
            b.AITarget = CardGameAvatar(canvas, "AIAvatar");
            b.EndGamePanelDisplay = end;
            b.tutorialGuideDisplay = guide;
            b.confirmationPopup = popup;
            b.CardMovementSpeedFactor = 1f;
            b.baseReward = 100;
            b.firstTimeMultiplier = 2;
        });
        // One card prefab serves both the generic layout and the 4_3 layout, for both decks.
        GameObject card = PrefabLib.Game.EmptyCard;
        // The two loaders must stay above StateManagerInit (see the summary).
        CardGameObject<PlayerDeckLoad>("PlayerDeckLoad", canvas, d =>
        {
            Set(d, "_cardPrefabGeneric", card);
            Set(d, "_cardPrefab_4_3", card);
            Set(d, "_cardContener", positions.deckContenerPlayer);
        });
        CardGameObject<AIDeckLoad>("AIDeckLoad", canvas, d =>
        {
            Set(d, "cardPrefab_Generic", card);
            Set(d, "cardPrefab_4_3", card);
            Set(d, "cardContener", positions.deckContenerAI);
        });
        CardGameObject<BoardCompose>("BoardCompose", canvas, c =>
        {
            foreach (var field in new[] { "_handPlayer", "_handAI", "_fieldPlayer", "_fieldAI" })
            {
                var images = new Image[5];
                // Five inactive images per field, named after it: _handPlayer0 .. _handPlayer4.
                for (int i = 0; i < 5; i++) images[i] = CardGameInactive(c.transform, field + i).GetComponent<Image>();
                Set(c, field, images);
            }
        });
        CardGameObject<AIAvatar>("AIAvatarImage", canvas);
        CardGameObject<ComboListInit>("ComboListInit", canvas);
        CardGameObject<LoadBGMGame>("LoadBGMGame", canvas);
        // Created last, so every object the board references already exists when it wakes.
        CardGameObject<StateManagerInit>("StateManagerInit", canvas);
    }

    static RectTransform[] CardGameSlots(Transform parent, string name, float y)
    {
        var slots = new RectTransform[5];
        // x = -200 + 100·i puts the five slots at -200, -100, 0, 100 and 200.
        for (int i = 0; i < 5; i++) slots[i] = CardGameArea(parent, name + i, -200 + 100 * i, y);
        return slots;
    }

    static RectTransform CardGameArea(Transform parent, string name, float x, float y)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // Adding the Image gives the object a RectTransform, and the cast below relies on that.
        go.AddComponent<Image>();
        // This sets the world position, after parenting without keeping world position.
        go.transform.position = new Vector3(x, y, 0);
        return (RectTransform)go.transform;
    }

    static UI_CardButtonDisplay CardButton(Transform parent, string name, UnityAction onClick)
    {
        return CardGameObject<UI_CardButtonDisplay>(name, parent, b =>
        {
            var button = b.gameObject.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            Set(b, "_btnComponent", button);
            Set(b, "_imgComponent", b.gameObject.AddComponent<Image>());
        });
    }

    /// <summary>An avatar: a click picks it as a target; its fire animation ends with ApplyDirectDamage.</summary>
    static AvatarTargetableDisplayAndDamage CardGameAvatar(Transform parent, string name)
    {
        return CardGameObject<AvatarTargetableDisplayAndDamage>(name, parent, a =>
        {
            a.gameObject.AddComponent<Button>().onClick.AddListener(a.ListenerSelectedOverlay);
            Set(a, "targetOverlay", CardGameInactive(a.transform, "TargetOverlay"));
            var fire = CardGameInactive(a.transform, "FireOverlay");
            // The fire overlay's clip ends by calling ApplyDirectDamage on the avatar's object.
            AnimationClipStandIn.On(fire, "ApplyDirectDamage", 0.5f, null, a.gameObject);
            Set(a, "fireOverlay", fire);
        });
    }
}
