// The card game's prefabs (Unity prefabs are not written): the card the deck loaders instantiate, the tutorial
// screens, and the animation clips whose end events the board code waits for.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of an object's animation clip: the clip starts when the object is enabled and its end event
/// (a method name, sent to the receiver as Unity sends animation events) comes after its length. When the
/// object's Animator is put in the "Hiding" state, the reverse clip plays and ends with hideEvent.
/// </summary>
public class AnimationClipStandIn : MonoBehaviour
{
    public float length = 0.5f;
    public string endEvent;
    public float hideLength = 0.6f;
    public string hideEvent;
    public Animator animator;
    public GameObject receiver;

    float _time;
    bool _playing, _hiding, _hidden;

    void OnEnable()
    {
        // Enabling restarts the Animator from its entry state, as the engine does.
        if (animator != null) animator.CrossFade("", 0);
        _time = 0;
        _playing = !string.IsNullOrEmpty(endEvent);
        _hiding = _hidden = false;
    }

    void Update()
    {
        if (!_hiding && !_hidden && animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName("Hiding"))
        {
            _hiding = true;
            _playing = false;
            _time = 0;
        }
        _time += Time.deltaTime;
        GameObject target = receiver != null ? receiver : gameObject;
        if (_hiding && _time >= hideLength)
        {
            _hiding = false;
            _hidden = true;
            if (!string.IsNullOrEmpty(hideEvent)) target.SendMessage(hideEvent);
        }
        else if (_playing && _time >= length)
        {
            _playing = false;
            target.SendMessage(endEvent);
        }
    }

    /// <summary>Adds the clip to an object: its end event, and the Animator whose Hiding state plays it back.</summary>
    public static AnimationClipStandIn On(GameObject go, string endEvent, float length, string hideEvent = null, GameObject receiver = null)
    {
        var clip = go.AddComponent<AnimationClipStandIn>();
        clip.endEvent = endEvent;
        clip.length = length;
        clip.hideEvent = hideEvent;
        clip.receiver = receiver;
        clip.animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        return clip;
    }
}

public static partial class Prefabs
{
    static partial void RegisterCardGame(Dictionary<string, Func<GameObject>> prefabs)
    {
        prefabs["Prefabs/Game/EmptyCard"] = CardGameCard;
        prefabs["Prefabs/Tutorial/TutorialFront"] = () => Template<TutorialFrontConfigurator>("TutorialFront").gameObject;
        foreach (var ratio in new[] { "16_9", "4_3", "5_3", "128_75", "16_10" })
            prefabs["Prefabs/Tutorial/" + ratio + "/TutorialBack"] = TutorialBack;
        // The channeling quiz shows its questions with the training's question view.
        if (!prefabs.ContainsKey("Prefabs/Exercises/QuestionContent_Scroll"))
            prefabs["Prefabs/Exercises/QuestionContent_Scroll"] = () => CardGameBare<QuestionContent>("QuestionContent_Scroll", "_questionContent", "_questionsObject", "_refRollerContainer", "_refRollerContent").gameObject;
    }

    /// <summary>A template whose listed reference fields stay empty, as the prefab leaves them.</summary>
    public static T CardGameBare<T>(string name, params string[] emptyFields) where T : Component
    {
        var component = Template<T>(name);
        foreach (var field in emptyFields) Scenes.Set(component, field, null);
        return component;
    }

    /// <summary>
    /// The card: its image and button (a click is CardBtnListener.ListenerBtnCard), its data, logic and view
    /// components pointing at each other, and its overlays two levels below it (card/Overlays/overlay), each
    /// with the clip whose end event OverlayFade waits for.
    /// </summary>
    static GameObject CardGameCard()
    {
        GameObject card = EngineHost.NewPrefab("EmptyCard");
        card.AddComponent<Image>();
        var button = card.AddComponent<Button>();
        card.AddComponent<DB_CardInfo>();
        var info = card.AddComponent<Info>();
        var ui = card.AddComponent<UI_Card>();
        var ability = card.AddComponent<CardAbility>();
        var movement = card.AddComponent<CardMovement>();
        var rotation = card.AddComponent<CardRotation>();
        var listener = card.AddComponent<CardBtnListener>();
        button.onClick.AddListener(listener.ListenerBtnCard);
        Scenes.Set(listener, "cardMovement", movement);
        Scenes.Set(listener, "cardRotation", rotation);
        Scenes.Set(listener, "cardInfo", info);
        Scenes.Set(ability, "ui", ui);
        Scenes.Set(ui, "_cardLogic", info);

        var overlays = new GameObject("Overlays");
        overlays.transform.SetParent(card.transform, false);
        foreach (var field in new[] { "_attackBuffedOverlay", "_attackDebuffedOverlay", "_resistanceBuffedOverlay", "_resistanceDebuffedOverlay", "_targeteableOverlay" })
            Scenes.Set(ui, field, CardOverlay(overlays, field.TrimStart('_'), ui, null));
        Scenes.Set(ui, "_attackTopOverlay", CardOverlay(overlays, "AtaqueTop", ui, "endTriggerCombatAnimation"));
        Scenes.Set(ui, "_attackBottomOverlay", CardOverlay(overlays, "AtaqueBottom", ui, "endTriggerCombatAnimation"));
        Scenes.Set(ui, "_dealDamageTopOverlay", CardOverlay(overlays, "DamageTop", ui, "endDirectDamageAnimation"));
        Scenes.Set(ui, "_dealDamageBottomOverlay", CardOverlay(overlays, "DamageBottom", ui, "endDirectDamageAnimation"));
        foreach (var field in new[] { "_firstStrikeBuffOverlay", "_unblockableBuffOverlay", "_trampleBuffOverlay", "_inmunityBuffOverlay", "_frozenOverlay" })
            Scenes.Set(ui, field, CardOverlay(overlays, field.TrimStart('_'), ui, "endAnimationForward"));
        EngineHost.FillSerializedFields(ui);
        EngineHost.FillSerializedFields(movement);
        EngineHost.FillSerializedFields(rotation);
        return card;
    }

    /// <summary>An inactive overlay; with an end event it carries OverlayFade and its clip.</summary>
    static GameObject CardOverlay(GameObject parent, string name, UI_Card ui, string endEvent)
    {
        var overlay = new GameObject(name);
        overlay.transform.SetParent(parent.transform, false);
        overlay.AddComponent<Image>();
        if (endEvent != null)
        {
            var fade = overlay.AddComponent<OverlayFade>();
            var clip = AnimationClipStandIn.On(overlay, endEvent, 0.5f, "endAnimationReverse");
            Scenes.Set(fade, "uiCard", ui);
            Scenes.Set(fade, "animComponent", clip.animator);
        }
        overlay.SetActive(false);
        return overlay;
    }

    /// <summary>The tutorial's dark panels and arrows: templates it copies, and the board areas it highlights.</summary>
    static GameObject TutorialBack()
    {
        var back = Template<TutorialBackConfigurator>("TutorialBack");
        foreach (var field in new[] { "_refImgBack", "_refImgTutorialArrow" })
        {
            var template = Scenes.Get<GameObject>(back, field);
            template.AddComponent<Image>();
            template.SetActive(false);
        }
        return back.gameObject;
    }
}
