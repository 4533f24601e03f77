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
        scenes["sc_Board_game"] = Board;
    }

    /// <summary>
    /// Like Add, but init sets the scene's references (and adds the object's other components) first; the
    /// references of the object's own components left empty then get blank engine objects.
    /// </summary>
    public static T Build<T>(string name, Transform parent, Action<T> init = null, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        var component = go.AddComponent<T>();
        if (init != null) init(component);
        foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            if (mb.gameObject == go && mb.GetType().Assembly == typeof(GameValues).Assembly) EngineHost.FillSerializedFields(mb);
        GamePlayer.ApplySettings(component);
        go.SetActive(active);
        return component;
    }

    /// <summary>A button object wired in the editor to the given handler.</summary>
    public static Button ButtonTo(Transform parent, string name, UnityAction onClick, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        go.SetActive(active);
        return button;
    }

    static GameObject Inactive(Transform parent, string name)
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
        var editDeck = Build<OM_ShaderManager>("BtnEditDeck", canvas, s =>
        {
            Set(s, "_imgComponent", s.GetComponent<Image>());
            s.gameObject.AddComponent<Button>();
        });
        var back = Build<ReturnButton>("BtnReturn", canvas);
        var menu = Build<MenuGameBtnsListener>("MenuGameBtnsListener", canvas, m =>
        {
            Set(m, "_refBtnEditDeck", editDeck.gameObject);
            Set(m, "_refReturnButton", back);
        });
        back.gameObject.AddComponent<Button>().onClick.AddListener(back.OnClick);
        editDeck.GetComponent<Button>().onClick.AddListener(menu.ListenerGoEditDeckScreen);
        ButtonTo(canvas, "BtnDuel", menu.ListenerGoSelectEnemyScreen);
    }

    /// <summary>One locked button per enemy after the tutorial (Amunet .. Hayden), each choosing its enemy.</summary>
    static void SelectEnemy()
    {
        var canvas = Canvas().transform;
        var listener = Build<SelectEnemyBtnListener>("SelectEnemyBtnListener", canvas, l => l.gameObject.AddComponent<ReturnButton>());
        Build<Unlock_AI>("Unlock_AI", canvas, u =>
        {
            var images = new Image[6];
            var sprites = new Sprite[6];
            for (int i = 0; i < 6; i++)
            {
                int enemy = i + (int)GameConstants.EnumEnemies.AMUNET_SIRA;
                var button = ButtonTo(u.transform, "BtnEnemy" + enemy, () => listener.ListenerGoToDuel(enemy));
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
        Build<MoviePlayer>("MoviePlayer", Canvas().transform, m =>
        {
            m.OnStartPlay = true;
            m.OnEndChangeScene = true;
        });
    }

    static void Canalization()
    {
        var canvas = Canvas().transform;
        var exercise = Build<ExerciseUI>("ExerciseUI", canvas, e =>
        {
            Set(e, "_refBtnCheck", ButtonTo(e.transform, "BtnCheck", null).gameObject);
            Set(e, "_refBtnCntRed", ButtonTo(e.transform, "BtnContinueRed", null).gameObject);
            Set(e, "_refBtnCntGreen", ButtonTo(e.transform, "BtnContinueGreen", null).gameObject);
            GameObject answers = AnswerContentTemplate();
            foreach (var field in new[] { "_refAnsGUI_Text_Vert", "_refAnsGUI_Img_Horz", "_refAnsGUI_Input_Unique" }) Set(e, field, answers);
        });
        Build<ChannelingLabelFill>("ChannelingLabelFill", canvas, c => Set(c, "_refExerciseUI", exercise));
        var exit = Build<ReturnButton>("BtnReturn", canvas, r => r.gameObject.AddComponent<ListenerBtnExitChanelling>());
        exit.gameObject.AddComponent<Button>().onClick.AddListener(exit.OnClick);
        var exitListener = exit.GetComponent<ListenerBtnExitChanelling>();
        var warning = Inactive(canvas, "PopupWarning");
        Set(exitListener, "_popUpWarning", warning);
        ButtonTo(warning.transform, "Agree", exitListener.ExitChanelling);
        ButtonTo(warning.transform, "Cancel", exitListener.HidePopup);
        Build<ListenerBtnTutorialCanalization>("ListenerBtnTutorialCanalization", canvas, l =>
        {
            Set(l, "_btnTutorial", ButtonTo(l.transform, "BtnTutorial", l.OnClickTutorial));
            Set(l, "_channielingPhaseAnimation", Inactive(canvas, "ChannelingPhaseAnimation"));
        });
        Build<LoadBGMChanneling>("LoadBGMChanneling", canvas);
    }

    /// <summary>The answers' view: its items are buttons that pick the answer (AnswerItem.OnClick).</summary>
    static GameObject AnswerContentTemplate()
    {
        var item = Prefabs.Bare<AnswerItem>("AnswerItem", "_refImage", "_refInput");
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnClick);
        var content = Prefabs.Bare<AnswerContent>("AnswerContent", "_refRealContainerOptional");
        Set(content, "_prefAnswerItemGO", item.gameObject);
        return content.gameObject;
    }

    /// <summary>
    /// The board. The deck loaders come before StateManagerInit, so that their Start builds the decks before
    /// the state machine starts (the original's script execution order).
    /// </summary>
    static void Board()
    {
        var canvas = Canvas().transform;
        var positions = Build<BoardCardPositionLibrary>("BoardCardPositionLibrary", canvas, l =>
        {
            l.aHandPlayerPositions = Slots(l.transform, "HandPlayer", -300);
            l.aHandAIPositions = Slots(l.transform, "HandAI", 300);
            l.aFieldPlayerPositions = Slots(l.transform, "FieldPlayer", -100);
            l.aFieldAIPositions = Slots(l.transform, "FieldAI", 100);
            l.handContenerPlayer = Area(l.transform, "HandContenerPlayer", 0, -300);
            l.handContenerAI = Area(l.transform, "HandContenerAI", 0, 300);
            l.deckContenerPlayer = Area(l.transform, "DeckContenerPlayer", 500, -300);
            l.deckContenerAI = Area(l.transform, "DeckContenerAI", 500, 300);
            l.PlayerGraveyard = Area(l.transform, "PlayerGraveyard", -500, -200);
            l.AIGraveyard = Area(l.transform, "AIGraveyard", -500, 200);
        });
        var label = Build<BoardPhaseLabelDisplay>("PhaseLabel", canvas, l =>
        {
            l.gameObject.AddComponent<PhaseAnimation>().label = l;
            Set(l, "animComponent", AnimationClipStandIn.On(l.gameObject, "StopAnim", 1f).animator);
        }, false);
        var info = Build<CardInfoDisplay>("CardInfoDisplay", canvas, d =>
        {
            Set(d, "_uiBtnSummon", CardButton(d.transform, "BtnSummon", d.ListenerSummon));
            Set(d, "_uiBtnAbility", CardButton(d.transform, "BtnAbility", d.ListenerAbility));
            Set(d, "_uiCardDescription", Build<UI_CardDescriptionTextDisplay>("CardDescription", d.transform));
            ButtonTo(d.transform, "BtnClose", d.ListenerHideThisShit);
        }, false);
        var end = Build<EndGamePanelDisplay>("EndGamePanel", canvas, null, false);
        var exit = Build<ReturnButton>("BoardBtnListeners", canvas, r => r.gameObject.AddComponent<BoardBtnListeners>());
        var exitListener = exit.GetComponent<BoardBtnListeners>();
        exit.gameObject.AddComponent<Button>().onClick.AddListener(exitListener.ListenerExitGame);
        ButtonTo(end.transform, "BtnContinue", exitListener.ExitGameNoConfirmation);
        var popup = Inactive(canvas, "ConfirmationPopup");
        ButtonTo(popup.transform, "Agree", exitListener.ConfirmButton);
        ButtonTo(popup.transform, "Cancel", exitListener.RejectButton);
        var guide = Build<TutorialGuideDisplay>("TutorialGuideDisplay", canvas, g =>
        {
            Set(g, "_refBtnSkipTutorial", ButtonTo(g.transform, "BtnSkipTutorial", g.ListenerSkipTutorial).gameObject);
            Set(g, "_refBtnContinue", ButtonTo(g.transform, "BtnContinue", g.ListenerNextImg).gameObject);
        }, false);
        var phases = Build<PhaseControlDisplayAndListener>("PhaseControl", canvas);
        ButtonTo(phases.transform, "BtnBattle", phases.ListenerCombat);
        ButtonTo(phases.transform, "BtnEndTurn", phases.ListenerEndTurn);
        Build<BoardGameObjects>("BoardGameObjects", canvas, b =>
        {
            b.PhaseDisplay = label;
            b.InfoDisplay = info;
            b.AI = Build<AIInit>("AI", canvas);
            b.lifeBarPlayer = Build<LifeBarDisplay>("LifeBarPlayer", canvas);
            b.lifeBarAI = Build<LifeBarDisplay>("LifeBarAI", canvas);
            b.MagicPointsDisplay = Build<MagicPointsDisplay>("MagicPoints", canvas);
            b.PlayerTarget = Avatar(canvas, "PlayerAvatar");
            b.AITarget = Avatar(canvas, "AIAvatar");
            b.EndGamePanelDisplay = end;
            b.tutorialGuideDisplay = guide;
            b.confirmationPopup = popup;
            b.CardMovementSpeedFactor = 1f;
            b.baseReward = 100;
            b.firstTimeMultiplier = 2;
        });
        GameObject card = PrefabLib.Game.EmptyCard;
        Build<PlayerDeckLoad>("PlayerDeckLoad", canvas, d =>
        {
            Set(d, "_cardPrefabGeneric", card);
            Set(d, "_cardPrefab_4_3", card);
            Set(d, "_cardContener", positions.deckContenerPlayer);
        });
        Build<AIDeckLoad>("AIDeckLoad", canvas, d =>
        {
            Set(d, "cardPrefab_Generic", card);
            Set(d, "cardPrefab_4_3", card);
            Set(d, "cardContener", positions.deckContenerAI);
        });
        Build<BoardCompose>("BoardCompose", canvas, c =>
        {
            foreach (var field in new[] { "_handPlayer", "_handAI", "_fieldPlayer", "_fieldAI" })
            {
                var images = new Image[5];
                for (int i = 0; i < 5; i++) images[i] = Inactive(c.transform, field + i).GetComponent<Image>();
                Set(c, field, images);
            }
        });
        Build<AIAvatar>("AIAvatarImage", canvas);
        Build<ComboListInit>("ComboListInit", canvas);
        Build<LoadBGMGame>("LoadBGMGame", canvas);
        Build<StateManagerInit>("StateManagerInit", canvas);
    }

    static RectTransform[] Slots(Transform parent, string name, float y)
    {
        var slots = new RectTransform[5];
        for (int i = 0; i < 5; i++) slots[i] = Area(parent, name + i, -200 + 100 * i, y);
        return slots;
    }

    static RectTransform Area(Transform parent, string name, float x, float y)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<Image>();
        go.transform.position = new Vector3(x, y, 0);
        return (RectTransform)go.transform;
    }

    static UI_CardButtonDisplay CardButton(Transform parent, string name, UnityAction onClick)
    {
        return Build<UI_CardButtonDisplay>(name, parent, b =>
        {
            var button = b.gameObject.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            Set(b, "_btnComponent", button);
            Set(b, "_imgComponent", b.gameObject.AddComponent<Image>());
        });
    }

    /// <summary>An avatar: a click picks it as a target; its fire animation ends with ApplyDirectDamage.</summary>
    static AvatarTargetableDisplayAndDamage Avatar(Transform parent, string name)
    {
        return Build<AvatarTargetableDisplayAndDamage>(name, parent, a =>
        {
            a.gameObject.AddComponent<Button>().onClick.AddListener(a.ListenerSelectedOverlay);
            Set(a, "targetOverlay", Inactive(a.transform, "TargetOverlay"));
            var fire = Inactive(a.transform, "FireOverlay");
            AnimationClipStandIn.On(fire, "ApplyDirectDamage", 0.5f, null, a.gameObject);
            Set(a, "fireOverlay", fire);
        });
    }
}
