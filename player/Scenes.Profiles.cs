// The profile scenes (M_03a, M_03b, M_04, M_05) and the main menu (M_06): each manager with the objects it
// references, and the buttons, inputs and toggles wired to the handlers the scene gives them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterProfiles(Dictionary<string, Action> scenes)
    {
        scenes["M_03a_ProfilePlaystore"] = ProfilePlaystore;
        scenes["M_03b_ProfileIxmelio"] = ProfileIxmelio;
        scenes["M_04_CreateUser"] = CreateUser;
        scenes["M_05_LoadExtProfile"] = LoadExtProfile;
        scenes["M_06_AppMenu"] = AppMenu;
    }

    /// <summary>Profile list: the rows, "Crear" (NewProfile) and "Cargar" (teacher module).</summary>
    static void ProfilePlaystore()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        var list = ProfilesPanel(canvas.transform, "ProfileList");
        GameObject rows = null;
        Add<StdVertScrollList>("StdVertScrollList", list.transform, s =>
        {
            s.gameObject.AddComponent<ScrollRect>();
            rows = ProfilesPanel(s.transform, "List");
            Set(s, "_refList", rows.GetComponent<RectTransform>());
        });
        Add<ProfileListManager>("ProfileListManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refProfilesContainer", rows);
            Set(m, "_prefProfileItemGO", Prefabs.ProfileItemPrefab());
            var create = Button(m.transform, "BtnCreateProfile", null);
            create.onClick.AddListener(create.gameObject.AddComponent<NewProfile>().OnClick);
            Set(m, "_refBtnCreateProfile", create.gameObject);
            Set(m, "_refBtnTeacherModule", Button(m.transform, "BtnLoadProfile", m.BtnLoadProfile_Click).gameObject);
        });
    }

    /// <summary>Server login: the login, hidden (PIN) and URL panels the manager switches between.</summary>
    static void ProfileIxmelio()
    {
        var canvas = Canvas();
        Add<ProfileIxmelioManager>("ProfileIxmelioManager", canvas.transform, m =>
        {
            var header = Header(m.transform);
            Set(m, "_refHeaderManager", header);
            Set(m, "_refLogin", Add<LoginMenu>("Login", m.transform, l =>
            {
                Set(l, "_refHeader", header);
                Set(l, "_refInput", Input(l.transform, "InputFieldIDN"));
                Button(l.transform, "ButtonEnterIDN", l.OnClick_Enter);
                Button(l.transform, "ButtonGuest", l.OnClick_Guest);
                Button(l.transform, "SecretButton", l.OnClick_HiddenMenu);
            }).gameObject);
            Set(m, "_refHiddenMenu", Add<HiddenMenu>("HiddenMenu", m.transform, h =>
            {
                Set(h, "_refInputValidation", Input(h.transform, "InputFieldPassword"));
                Button(h.transform, "ButtonEnterPassword", h.OnClick_CheckPassword);
            }).gameObject);
            // UrlsMenu holds both URL panels, so it stays active while the manager switches them.
            Add<UrlsMenu>("Urls", m.transform, u =>
            {
                var show = ProfilesPanel(u.transform, "UrlShow");
                Set(u, "_refCurrentUrl", Prefabs.Child<Text>(show.transform, "CurrentUrl"));
                Button(show.transform, "ButtonChange", u.ActivateConfigureURLPanel);
                var config = ProfilesPanel(u.transform, "UrlConfig");
                Set(u, "_refInputUrl", Input(config.transform, "InputField_Url"));
                Set(u, "_refInputPort", Input(config.transform, "InputField_Port"));
                Button(config.transform, "ButtonTryConnection", u.OnClick_CheckURL);
                var setUrl = Prefabs.Child<StandardButton>(config.transform, "ButtonSetUrl");
                var setButton = setUrl.gameObject.AddComponent<Button>();
                setButton.onClick.AddListener(u.OnClicK_SetUrl);
                Set(setUrl, "_refButton", setButton);
                Set(u, "_refSetURL", setUrl);
                Set(m, "_refUrlShow", show);
                Set(m, "_refUrlConfig", config);
            });
        });
    }

    /// <summary>Profile form: name, last name, gender toggles, and the online/offline choice popup.</summary>
    static void CreateUser()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        Add<CreateUserManager>("CreateUserManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refReturnButton", header.ReturnManager);
            Set(m, "_inputName", Input(m.transform, "Name"));
            Set(m, "_inputLastName", Input(m.transform, "LastName"));
            Button(m.transform, "btnToggleMale", () => m.OnGenderSelection(1));
            Button(m.transform, "btnToggleFemale", () => m.OnGenderSelection(2));
            Button(m.transform, "btnCreateUser", m.OnClick_CreateProfile);
            Button(m.transform, "BtnPlusInfo", m.BtnPlusInfo_Click);
            var form = Add<ResetForm>("PopupConnectUser", m.transform, f =>
            {
                var selection = ProfilesPanel(f.transform, "ProfileModeSelection");
                var next = Button(selection.transform, "btnContinue", m.OnClick_ContinueConnectedState);
                Set(f, "_refPopupConnectUser", f.gameObject);
                Set(f, "_refProfileModeSelection", selection);
                Set(f, "_refRadioOnlineMode", ProfilesToggle(selection.transform, "rdbOnlineMode", () =>
                {
                    m.OnProfileModeSelection((int)AppConstants.EnumProfileMode.ONLINE);
                    next.interactable = true;
                }));
                Set(f, "_refRadioOfflineMode", ProfilesToggle(selection.transform, "rdbOfflineMode", () =>
                {
                    m.OnProfileModeSelection((int)AppConstants.EnumProfileMode.OFFLINE);
                    next.interactable = true;
                }));
                Set(f, "_refBtnContinue", next);
                Set(f, "_refTextLoading", ProfilesPanel(f.transform, "TextLoading"));
                Button(f.transform, "BtnCancel", m.OnClick_CancelCreateUser);
            });
            Set(m, "_refPopupConnectUser", form);
            Set(m, "_refPopupConnectedUser", form.gameObject);
        });
    }

    /// <summary>Teacher module: user code and classroom code of a classroom profile to download.</summary>
    static void LoadExtProfile()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        Add<TeachersManager>("TeachersManager", canvas.transform, t =>
        {
            Set(t, "_refHeader", header);
            Set(t, "_refInputUserCode", Input(t.transform, "imgInputUserCode"));
            Set(t, "_refInputClasroomCode", Input(t.transform, "imgInputClassroomCode"));
            Button(t.transform, "ButtonGoldRectangle", t.OnClick_ButtonLoadProfile);
            Button(t.transform, "BtnInfoUserCode", t.BtnInfoMessageUserCode_Click);
            Button(t.transform, "BtnInfoClassroomCode", t.BtnInfoMessageClassroomCode_Click);
        });
    }

    /// <summary>Main menu: the menu buttons (logout among them), the profile icon and its progress popup.</summary>
    static void AppMenu()
    {
        var canvas = Canvas();
        Add<AppMenuManager>("AppMenuManager", canvas.transform, m =>
        {
            // The manager's ReturnButton answers the device's back key.
            m.gameObject.AddComponent<ReturnButton>();
            Set(m, "_refProfileInfo", Add<ProfileInfoIcon>("ProfileInfoIcon", m.transform, i =>
                i.gameObject.AddComponent<Button>().onClick.AddListener(m.ProfileInfoIcon_Click)));
            Set(m, "_refProfileProgress", Add<PopupProfileProgress>("PopupProfileProgress", m.transform, p =>
            {
                Set(p, "_prfProgressItem", Prefabs.ProfileProgressItemPrefab());
                Prefabs.Child<Text>(Get<GameObject>(p, "_refTxtNoDownloadContent").transform, "Text");
                Button(p.transform, "BtnClose", p.BtnClose_Click);
            }, false));
            // The menu buttons sit in a layout whose rows S_AppMenuButtons pads along a circle.
            var buttons = ProfilesPanel(m.transform, "ListMenu");
            var pivot = ProfilesPanel(m.transform, "PivotImg");
            ProfilesMenuButton(buttons, "BtnTraining", m.ButtonTraining_Click);
            ProfilesMenuButton(buttons, "BtnAdvices", m.ButtonAdvices_Click);
            ProfilesMenuButton(buttons, "BtnAdventure", m.ButtonAventure_Click);
            Set(m, "_refBtnClassroom", ProfilesMenuButton(buttons, "BtnClassroom", m.ButtonClassroom_Click));
            Set(m, "_refBtnContest", ProfilesMenuButton(buttons, "BtnContest", m.ButtonContest_Click));
            ProfilesMenuButton(buttons, "BtnLogout", m.ButtonLogout_Click);
            Set(buttons.AddComponent<S_AppMenuButtons>(), "_refPivotImg", pivot.GetComponent<RectTransform>());
            Set(m, "_refMenuButtons", buttons);
            Add<ButtonToggleSound>("ButtonSound", m.transform, s => s.gameObject.AddComponent<Button>());
        });
    }

    static GameObject ProfilesPanel(Transform parent, string name)
    {
        var panel = new GameObject(name);
        panel.transform.SetParent(parent, false);
        return panel;
    }

    static GameObject ProfilesMenuButton(GameObject menu, string name, UnityAction onClick)
    {
        var button = Button(menu.transform, name, onClick);
        button.gameObject.AddComponent<HorizontalLayoutGroup>();
        return button.gameObject;
    }

    /// <summary>A toggle that calls onSelected when it is switched on.</summary>
    static Toggle ProfilesToggle(Transform parent, string name, Action onSelected)
    {
        var toggle = Prefabs.Child<Toggle>(parent, name);
        toggle.onValueChanged.AddListener(on => { if (on) onSelected(); });
        return toggle;
    }
}
