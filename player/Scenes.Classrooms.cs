// The classroom scenes (M_12 join, M_13 welcome, M_14 download): their root objects and the buttons the
// scenes wire in the editor to the managers' public handlers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterClassrooms(Dictionary<string, Action> scenes)
    {
        scenes["M_12_Classroom_Attach"] = ClassroomAttach;
        scenes["M_13_Classroom_Welcome"] = ClassroomWelcome;
        scenes["M_14_Classroom_Download"] = ClassroomDownload;
    }

    /// <summary>A button object under parent whose click calls handler.</summary>
    static Button ClassroomButton(Transform parent, string name, UnityEngine.Events.UnityAction handler)
    {
        var button = Prefabs.Child<Button>(parent, name);
        button.onClick.AddListener(handler);
        return button;
    }

    static void ClassroomAttach()
    {
        var canvas = Canvas();
        var header = ClassroomHeader(canvas);
        Add<ClassroomAttachManager>("ClassroomAttachManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refReturnButton", m.gameObject.AddComponent<ReturnButton>());
            // The join popup holds the code's input, the message, the join button and the close button.
            var popup = new GameObject("PopupJoinClassroom");
            popup.transform.SetParent(m.transform, false);
            Set(m, "_refPopupJoinClassroom", popup);
            Set(m, "_refMessage", Prefabs.Child<Text>(popup.transform, "Message"));
            var input = Add<InputValidation>("ClassroomInput", popup.transform);
            Set(m, "_refInput", input);
            var join = Add<ClassroomBtnDoJoin>("BtnDoJoin", popup.transform, b => Set(b, "_refInput", input.Input));
            join.gameObject.AddComponent<Button>().onClick.AddListener(m.BtnDoJoin_Click);
            Set(m, "_refBtnDoJoin", join);
            Set(m, "_refClose", ClassroomButton(popup.transform, "Close", m.ClosePopup_Click).gameObject);
            ClassroomButton(m.transform, "BtnJoinClassroom", m.BtnJoinClassroom_Click);
        });
    }

    static void ClassroomWelcome()
    {
        var canvas = Canvas();
        var header = ClassroomHeader(canvas);
        Add<ClassroomWelcomeManager>("ClassroomWelcomeManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            ClassroomButton(m.transform, "BtViewContent", m.BtViewContent_Click);
            ClassroomButton(m.transform, "BtDownload", m.BtDownload_Click);
        });
    }

    static void ClassroomDownload()
    {
        var canvas = Canvas();
        var header = ClassroomHeader(canvas);
        Add<ClassroomDownloadManager>("ClassroomDownloadManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refDownloadItem", Prefabs.ClassroomDownloadItem());
            var download = Add<StandardButton>("DownloadButton", m.transform);
            var button = (Button)ClassroomField(download, "_refButton");
            button.name = "BtnDownload";
            button.onClick.AddListener(m.BtnDownload_Click);
            Set(m, "_refDownloadButton", download);
        });
    }

    /// <summary>The header, its return button wired as in the scenes.</summary>
    static HeaderManager ClassroomHeader(Canvas canvas)
    {
        return Add<HeaderManager>("Header", canvas.transform, h =>
        {
            var back = (GameObject)ClassroomField(h, "_refReturnButton");
            back.name = "BtnReturn";
            back.AddComponent<Button>().onClick.AddListener(back.AddComponent<ReturnButton>().OnClick);
        });
    }

    static object ClassroomField(object target, string field)
    {
        return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
