// The training scenes (M_07 subjects, M_08 assignments, M_09 exercises, M_10 reward, M_11 advice): their root
// objects, the prefabs the managers hold, and the buttons the scenes wire in the editor to the public handlers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterTraining(Dictionary<string, Action> scenes)
    {
        scenes["M_07_Training"] = Training;
        scenes["M_08_Assignment"] = Assignments;
        scenes["M_09_Exercise"] = Exercise;
        scenes["M_10_ScoreReward"] = Reward;
        scenes["M_11_Advice"] = Advice;
    }

    static void Training()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        // One page per grade range in a grid under a viewport.
        var viewport = new GameObject("Viewport");
        viewport.transform.SetParent(canvas.transform, false);
        var pages = new GameObject("Grades");
        pages.transform.SetParent(viewport.transform, false);
        pages.AddComponent<GridLayoutGroup>();
        var scroll = TrainingScroll(canvas.transform, pages.transform);
        Add<TrainingManager>("TrainingManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refGradeContainer", pages.transform);
            Set(m, "_refAutoScroll", scroll);
            var hint = Button(m.transform, "FirstTrainingMessage", m.InitialMessage_Click).gameObject;
            hint.AddComponent<CanvasGroup>();
            Prefabs.Child<Text>(hint.transform, "Text");
            Set(m, "_refFirstTrnMsg", hint);
            var item = Prefabs.Template<SubjectItem>("SubjectItem");
            item.gameObject.AddComponent<Image>();
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.Button_Click);
            var menu = Prefabs.Template<SubjectMenu>("SubjectMenu");
            Set(menu, "_refSubjectItem", item.gameObject);
            Set(m, "_prfSubjectMenu", menu.gameObject);
        });
    }

    static void Assignments()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        var list = new GameObject("AssignmentList");
        list.transform.SetParent(canvas.transform, false);
        var scroll = TrainingScroll(canvas.transform, list.transform);
        var search = Input(canvas.transform, "SearchBar");
        Add<AssignmentMenuManager>("AssignmentMenuManager", canvas.transform, m =>
        {
            Set(m, "_refHeaderManager", header);
            Set(m, "_refAsignmentList", list);
            Set(m, "_refAutoScrollList", scroll);
            Set(m, "_refSearchBar", search);
            var empty = Prefabs.Child<Text>(m.transform, "NoContentFound").gameObject;
            empty.SetActive(false);
            Set(m, "_refNoContentFound", empty);
            Button(m.transform, "Search", m.OnClick_SearchAssignments);
            var item = Prefabs.Template<AssignmentItem>("AssignmentItem");
            Set(item, "_refTitle", Prefabs.Child<Text>(item.transform, "txtTitle"));
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnClick);
            Set(m, "_prefAssignmentItem", item.gameObject);
        });
    }

    static void Exercise()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        var bar = Add<ProgressBarManager>("ProgressBar", canvas.transform, p =>
            Get<RectTransform>(p, "_refForegroundTransform").gameObject.AddComponent<Image>());
        // ExerciseUI wires its check and continue buttons itself.
        var ui = Add<ExerciseUI>("ExerciseUI", canvas.transform, u =>
        {
            foreach (var button in new[] { "_refBtnCheck", "_refBtnCntRed", "_refBtnCntGreen" })
                Get<GameObject>(u, button).AddComponent<Button>();
            Set(u, "_refAnsGUI_Text_Vert", TrainingAnswers("AnsGUI_Text_Vert", false));
            Set(u, "_refAnsGUI_Img_Horz", TrainingAnswers("AnsGUI_Img_Horz", true));
            Set(u, "_refQstGUI_TextImg", PrefabLib.Training.QuestionContent);
        });
        Add<ExerciseSceneManager>("ExerciseSceneManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refProgressBar", bar);
            Set(m, "_refExerciseUI", ui);
        });
    }

    static void Reward()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        Add<RewardManager>("RewardManager", canvas.transform, m =>
        {
            Set(m, "_refHeader", header);
            Get<GameObject>(m, "_refBtnAdvice").AddComponent<Button>().onClick.AddListener(m.BtnCheckAdvice_Click);
            Get<GameObject>(m, "_refBtnGreen").AddComponent<Button>().onClick.AddListener(m.BtnContinue_Click);
            Get<GameObject>(m, "_refBtnRed").AddComponent<Button>().onClick.AddListener(m.BtnContinue_Click);
        });
    }

    static void Advice()
    {
        var canvas = Canvas();
        var header = Header(canvas.transform);
        Add<AdviceManagerScene>("AdviceManagerScene", canvas.transform, m =>
        {
            Set(m, "_refHeaderManager", header);
            Get<GameObject>(m, "_refWebPlugin").AddComponent<RawImage>();
        });
    }

    /// <summary>A paged list over container, its scroll and arrows wired to the list's handlers.</summary>
    static AutoScrollList TrainingScroll(Transform parent, Transform container)
    {
        return Add<AutoScrollList>("AutoScrollList", parent, a =>
        {
            Set(a, "_refListConteiner", container);
            Get<ScrollRect>(a, "_refContentScroll").onValueChanged.AddListener(v => a.OnValueChanged_ScrollRect());
            Get<GameObject>(a, "_refScrollArrowLeft").AddComponent<Button>().onClick.AddListener(a.OnClick_ArrowLeft);
            Get<GameObject>(a, "_refScrollArrowRight").AddComponent<Button>().onClick.AddListener(a.OnClick_ArrowRight);
        });
    }

    /// <summary>An answers layout: one column of answer items showing text, or images.</summary>
    static GameObject TrainingAnswers(string name, bool images)
    {
        var item = Prefabs.Template<AnswerItem>("AnswerItem");
        Set(item, images ? "_refText" : "_refImage", null);
        Set(item, "_refInput", null);
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnClick);
        var content = Prefabs.Template<AnswerContent>(name);
        Set(content, "_refRealContainerOptional", null);
        Set(content, "_prefAnswerItemGO", item.gameObject);
        return content.gameObject;
    }
}
