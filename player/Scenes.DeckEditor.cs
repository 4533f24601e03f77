// The deck editor scene (sc_EditDeck_game): the card loader with its ten deck slots and the six collections its
// library fills, the selected card's panel with its add and buy buttons, the gold label, the save and exit
// buttons, the warning and confirmation popups, and the collection unlock (each collection's lock with its animator).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterDeckEditor(Dictionary<string, Action> scenes)
    {
        scenes["sc_EditDeck_game"] = EditDeck;
    }

    /// <summary>The button of a component's _btnComponent field, named after it and calling handler.</summary>
    static Button DeckEditorButton(Component owner, string name, UnityAction handler, bool interactable = true)
    {
        var button = Get<Button>(owner, "_btnComponent");
        button.gameObject.name = name;
        button.interactable = interactable;
        button.onClick.AddListener(handler);
        return button;
    }

    static void EditDeck()
    {
        var canvas = Canvas();
        // The library scrolls its collections (AllCards); each collection's lock plays "Unlock" then rests in "End".
        var scroll = Add<ScrollRect>("ScrollDeck", canvas.transform);
        var allCards = new GameObject("AllCards");
        allCards.transform.SetParent(scroll.transform, false);
        var collections = new GameObject[6];
        var locks = new GameObject[6];
        var stops = new RectTransform[6];
        for (int i = 0; i < 6; i++)
        {
            collections[i] = new GameObject("Collection" + (i + 1));
            collections[i].transform.SetParent(allCards.transform, false);
            var stop = new GameObject("UnlockPosition" + (i + 1));
            stop.transform.SetParent(scroll.transform, false);
            stop.transform.localPosition = new Vector3(0f, 400f * i, 0f);
            stops[i] = (RectTransform)stop.transform;
            locks[i] = new GameObject("Lock" + (i + 1));
            locks[i].transform.SetParent(collections[i].transform, false);
            var animator = locks[i].AddComponent<Animator>();
            EngineHost.SetAnimatorStates(animator, "Unlock", "End");
            animator.enabled = false;
        }
        var deck = new GameObject("Deck");
        deck.transform.SetParent(canvas.transform, false);
        var slots = new EditorDeck_UIPlayerCardSlot[10];
        for (int i = 0; i < 10; i++)
            slots[i] = Add<EditorDeck_UIPlayerCardSlot>("Slot" + (i + 1), deck.transform, s =>
            {
                Set(s, "_cardSlot", i);
                Set(s, "_index", -1);
                DeckEditorButton(s, "Button", s.ClearBar, false);
            });
        var card = Prefabs.EditorDeckCard();
        var loader = Add<EditorDeck_LoadAllCards>("CardLoader", canvas.transform, l =>
        {
            foreach (var ratio in new[] { "_128_75", "_16_10", "_16_9", "_4_3", "_5_3" }) Set(l, "_deckEditorCardPrefab" + ratio, card);
            Set(l, "_currentCardPrefab", card);
            Set(l, "_cardSlots", slots);
            Set(l, "_collectionList", collections);
            Set(l, "_cardList", new EditorDeck_CardInfo[60]);
        });
        var coins = Add<EditorDeck_UIPlayerCoins>("PlayerCoins", canvas.transform);
        var selected = Add<EditorDeck_UICardSelected>("CardSelected", canvas.transform, p =>
        {
            Set(p, "_descriptionDisplay", Add<UI_CardDescriptionTextDisplay>("Description", p.transform));
            Set(p, "_btnAddToDeck", Add<EditorDeck_BtnAddToDeck>("BtnAddToDeck", p.transform, b =>
            {
                Set(b, "UICardSelected", p);
                DeckEditorButton(b, "Button", b.OnClick);
            }));
            Set(p, "_btnBuyCard", Add<EditorDeck_BtnBuyCard>("BtnBuyCard", p.transform, b =>
            {
                Set(b, "UICardSelected", p);
                DeckEditorButton(b, "Button", b.OnClick);
            }));
            Prefabs.Child<Button>(p.transform, "Close").onClick.AddListener(p.SelfHide);
        }, false);
        var save = Add<EditorDeck_BtnSaveDeck>("BtnSaveDeck", canvas.transform, b =>
        {
            Set(b, "ScrollDeck", scroll);
            Set(b, "SceneCanvas", canvas.gameObject);
            DeckEditorButton(b, "Button", b.SaveDeck, false);
        });
        var warning = Add<EditorDeck_WarningPopUp>("WarningPopUp", canvas.transform, w =>
            Prefabs.Child<Button>(w.transform, "Close").onClick.AddListener(w.Hide), false);
        var confirmation = Add<DeckEditorConfirmationPopUp>("ConfirmationPopUp", canvas.transform, c =>
        {
            Prefabs.Child<Button>(c.transform, "SaveAndExit").onClick.AddListener(c.SaveAndExit);
            Prefabs.Child<Button>(c.transform, "ExitWithoutSave").onClick.AddListener(c.ExitWithoutSave);
            Prefabs.Child<Button>(c.transform, "Close").onClick.AddListener(c.Hide);
        }, false);
        Add<EditorDeck_ExitButton>("ExitButton", canvas.transform, e =>
            e.gameObject.AddComponent<Button>().onClick.AddListener(e.gameObject.AddComponent<ReturnButton>().OnClick));
        Add<UnlockAnimationsLib>("UnlockAnimationsLib");
        Add<UnlockDeck>("UnlockDeck", canvas.transform, u =>
        {
            Set(u, "mSpeed_16_9", 600f);
            Set(u, "mSpeed_16_10", 600f);
            Set(u, "AllCards", (RectTransform)allCards.transform);
            Set(u, "ScrollDeck", scroll);
            Set(u, "SceneCanvas", canvas.gameObject);
            Set(u, "unlockPosition", stops);
            Set(u, "LockImage", locks);
        });
        Add<DeckEditorValues>("DeckEditorValues", null, v =>
        {
            Set(v, "_cardLoader", loader);
            Set(v, "_btnSaveButton", save);
            Set(v, "_uiPlayerCoins", coins);
            Set(v, "_uiCardSelected", selected);
            Set(v, "_warningPopUp", warning);
            Set(v, "_confirmationPopUp", confirmation);
        });
    }
}
