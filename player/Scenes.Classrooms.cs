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

    static void ClassroomAttach()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        Add<ClassroomAttachManager>("ClassroomAttachManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            // The manager's ReturnButton sits on the manager's own object.
            Set(m, "_refReturnButton", m.gameObject.AddComponent<ReturnButton>());
            // The join popup holds the code's input, the message, the join button and the close button.
            var popup = new GameObject("PopupJoinClassroom");
            popup.transform.SetParent(m.transform, false);
            Set(m, "_refPopupJoinClassroom", popup);
            // The message text is a child of the popup.
            Set(m, "_refMessage", Prefabs.Child<Text>(popup.transform, "Message"));
            var input = Input(popup.transform, "ClassroomInput");
            Set(m, "_refInput", input);
            // The join button reads the same input field that the manager holds as _refInput.
            var join = Add<ClassroomBtnDoJoin>("BtnDoJoin", popup.transform, b => Set(b, "_refInput", input.Input));
            // The Button is added after the join component is built, and its click goes to the
            // manager's handler, not to the join component.
            join.gameObject.AddComponent<Button>().onClick.AddListener(m.BtnDoJoin_Click);
            Set(m, "_refBtnDoJoin", join);
            // Only the close button's object is referenced. Its click closes the popup through the
            // manager.
            Set(m, "_refClose", Button(popup.transform, "Close", m.ClosePopup_Click).gameObject);
            Button(m.transform, "BtnJoinClassroom", m.BtnJoinClassroom_Click);
        });
    }

    static void ClassroomWelcome()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        Add<ClassroomWelcomeManager>("ClassroomWelcomeManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Button(m.transform, "BtViewContent", m.BtViewContent_Click);
            Button(m.transform, "BtDownload", m.BtDownload_Click);
        });
    }

    static void ClassroomDownload()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        Add<ClassroomDownloadManager>("ClassroomDownloadManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refDownloadItem", Prefabs.ClassroomDownloadItem());
            var download = Add<StandardButton>("DownloadButton", m.transform);
            // StandardButton's own _refButton is the one that gets renamed and wired, so it must
            // already be set when Add returns.
            var button = Get<Button>(download, "_refButton");
            button.name = "BtnDownload";
            button.onClick.AddListener(m.BtnDownload_Click);
            Set(m, "_refDownloadButton", download);
        });
    }
}
