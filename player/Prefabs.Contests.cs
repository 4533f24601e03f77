// The contest prefabs: the contest message popup the code loads through Resources (PrefabLib.Popups), and the
// templates the contest scenes hold in their prefab fields (list elements, package items, answers, deck cards).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void RegisterContests(Dictionary<string, Func<GameObject>> prefabs)
    {
        // A message and its one button (its caption is _refBtnText), which answers Agree.
        prefabs["Prefabs/Popups/PopupContestMessage_M"] = () => Popup<PopupContestMessage>("PopupContestMessage_M", "Agree");
    }

    /// <summary>A contest of the list: the whole element is the button that opens it (ContestElement wires it).</summary>
    public static GameObject ContestElement<T>(string name) where T : ContestElement
    {
        var element = Template<T>(name);
        element.gameObject.AddComponent<Button>();
        return element.gameObject;
    }

    /// <summary>A package (or the adventure) of the contest: the item is the button that opens it.</summary>
    public static GameObject ContestAssignmentItem()
    {
        var item = Template<AssignmentItem>("AssignmentItem");
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnClick);
        return item.gameObject;
    }

    /// <summary>The answers' view: one column of answer items, each a button that picks it.</summary>
    public static GameObject ContestAnswers()
    {
        var item = Template<AnswerItem>("AnswerItem");
        Scenes.Set(item, "_refImage", null);
        Scenes.Set(item, "_refInput", null);
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnClick);
        var content = Template<AnswerContent>("AnswerContent");
        Scenes.Set(content, "_refRealContainerOptional", null);
        Scenes.Set(content, "_prefAnswerItemGO", item.gameObject);
        return content.gameObject;
    }

    /// <summary>A card of the contest's library: a tap opens its panel (OpenCardInfo); its quantity sits in a badge.</summary>
    public static GameObject ContestEditDeckCard()
    {
        var card = Template<ContestEditDeck_CardInfo>("ContestEditDeckCard");
        card.gameObject.AddComponent<Button>().onClick.AddListener(card.OpenCardInfo);
        var ui = Child<ContestEditDeck_UI_Card>(card.transform, "UI");
        var badge = new GameObject("QuantityBadge");
        badge.transform.SetParent(ui.transform, false);
        Scenes.Set(ui, "_txtQuantity", Child<Text>(badge.transform, "Quantity"));
        Scenes.Set(ui, "_shader", Child<OM_ShaderManager>(ui.transform, "Shader"));
        Scenes.Set(card, "_uiCard", ui);
        return card.gameObject;
    }
}
