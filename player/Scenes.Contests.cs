// The contest scenes (M_15 .. M_20, sc_Contest_EditDeck, sc_Contest_GameBoard): each manager with the objects it
// references, the contest's timer (ContestController) and the buttons the scenes wire to the managers' handlers.
// Of each _M/_S pair of managers the table uses the _M layout (a HeaderManager, no PageView paging).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterContests(Dictionary<string, Action> scenes)
    {
        scenes["M_15_Contest"] = ContestMenu;
        scenes["M_16_Contest_List"] = ContestList;          // ContestListManager_M
        scenes["M_17_Contest_Info"] = ContestInfo;          // ContestInfoManager_M
        scenes["M_18_Contest_Assignment"] = ContestAssignments; // ContestAssignmentManager_M
        scenes["M_19_Contest_Exercise"] = ContestExercise;  // ContestExerciseManager_M
        scenes["M_20_Contest_Reward"] = ContestReward;      // ContestRewardManager_M
        scenes["sc_Contest_EditDeck"] = ContestEditDeck;
        scenes["sc_Contest_GameBoard"] = ContestBoard;
    }

    /// <summary>Upcoming and finished contests.</summary>
    static void ContestMenu()
    {
        var canvas = Canvas().transform;
        var header = Header(canvas);
        Add<ContestManager>("ContestManager", canvas, m =>
        {
            Set(m, "_refHeader", header);
            Button(m.transform, "BtnUpcomingContest", m.BtnUpcomingContest_Click);
            Button(m.transform, "BtnFinishedContest", m.BtnFinishedContest_Click);
        });
    }

    /// <summary>The list: one element per contest, a countdown (ContestTimer) or a result (ContestFinished).</summary>
    static void ContestList()
    {
        var canvas = Canvas().transform;
        var header = Header(canvas);
        Add<ContestListManager_M>("ContestListManager", canvas, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_prfUpcomingElement", Prefabs.ContestElement<ContestTimer>("ContestTimer"));
            Set(m, "_prfFinishedElement", Prefabs.ContestElement<ContestFinished>("ContestFinished"));
        });
    }

    /// <summary>Details, the countdown or the results, and the start button.</summary>
    static void ContestInfo()
    {
        var canvas = Canvas().transform;
        var header = Header(canvas);
        Add<ContestInfoManager_M>("ContestInfoManager", canvas, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refContestDetails", Add<ContestDetails_UI>("ContestDetails", m.transform, d =>
            {
                var subjects = new GameObject[4];
                for (int i = 0; i < 4; i++) subjects[i] = Prefabs.Child<Image>(d.transform, "Subject" + (i + 7)).gameObject;
                Set(d, "_refSubjects", subjects);
            }));
            Set(m, "_refContestResults", Add<ContestResults_UI>("ContestResults", m.transform));
            Set(m, "_refContestTimer", Add<ContestTimer>("ContestTimer", m.transform));
            Set(m, "_refBtnStartContest", Button(m.transform, "BtnStartContest", m.BtnStartContest_Click));
        });
    }

    /// <summary>The packages in a paged list, the adventure last; the score and the contest's timer.</summary>
    static void ContestAssignments()
    {
        var canvas = Canvas().transform;
        var header = Header(canvas);
        var list = new GameObject("AssignmentList");
        list.transform.SetParent(canvas, false);
        var scroll = Add<AutoScrollList>("AutoScrollList", canvas, a => Set(a, "_refListConteiner", list.transform));
        var timer = ContestTimer(canvas);
        Add<ContestAssignmentManager_M>("ContestAssignmentManager", canvas, m =>
        {
            Set(m, "_refHeaderManager", header);
            Set(m, "_refAutoScrollList", scroll);
            Set(m, "_refContestController", timer);
            Set(m, "_prefAssignmentItem", Prefabs.ContestAssignmentItem());
        });
    }

    /// <summary>One exercise: its progress bar, question and answers, the check button and the timer.</summary>
    static void ContestExercise()
    {
        var canvas = Canvas().transform;
        var header = Header(canvas);
        var bar = Add<ProgressBarManager>("ProgressBar", canvas, p =>
            Get<RectTransform>(p, "_refForegroundTransform").gameObject.AddComponent<Image>());
        var timer = ContestTimer(canvas);
        var answers = Prefabs.ContestAnswers();
        var ui = Add<ContestExerciseUI>("ContestExerciseUI", canvas, u =>
        {
            // The check button is wired by ContestExerciseUI itself.
            Set(u, "_refBtnCheck", Prefabs.Child<Button>(u.transform, "BtnCheck").gameObject);
            foreach (var field in new[] { "_refAnsGUI_Text_Vert", "_refAnsGUI_Img_Horz", "_refAnsGUI_Input_Unique" }) Set(u, field, answers);
            Set(u, "_refQstGUI_TextImg", PrefabLib.Training.QuestionContent);
        });
        Add<ContestExerciseManager_M>("ContestExerciseManager", canvas, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refProgressBar", bar);
            Set(m, "_refExerciseUI", ui);
            Set(m, "_refContestController", timer);
        });
    }

    /// <summary>The points of the package just sent, and the button back to the packages.</summary>
    static void ContestReward()
    {
        var canvas = Canvas().transform;
        var header = Header(canvas);
        var timer = ContestTimer(canvas);
        Add<ContestRewardManager_M>("ContestRewardManager", canvas, m =>
        {
            Set(m, "_refHeader", header);
            Set(m, "_refContestController", timer);
            Set(m, "_refBtnGreen", Button(m.transform, "BtnContinue", m.BtnContinue_Click).gameObject);
        });
    }

    /// <summary>
    /// The contest's deck editor: the six collections of the card library (each with its lock), the ten deck
    /// slots, the selected card's panel with its add button, the magic points, the warning and the play button.
    /// </summary>
    static void ContestEditDeck()
    {
        var canvas = Canvas().transform;
        // The collections' unlock clips: none of them is drawn, so each is an empty clip.
        Add<UnlockAnimationsLib>("UnlockAnimationsLib", null, l =>
        {
            foreach (var field in typeof(UnlockAnimationsLib).GetFields())
                if (field.FieldType == typeof(AnimationClip[])) field.SetValue(l, ContestClips());
        });
        var scroll = Add<ScrollRect>("ScrollDeck", canvas);
        var blocks = new GameObject[6];
        var locks = new GameObject[6];
        // The unlock animations go by collection number (1..6): collection k's lock plays _lockAnimations[k].
        var lockAnimations = new Animation[7];
        for (int i = 0; i < 6; i++)
        {
            blocks[i] = new GameObject("Collection" + (i + 1));
            blocks[i].transform.SetParent(scroll.transform, false);
            locks[i] = new GameObject("Lock" + (i + 1));
            locks[i].transform.SetParent(blocks[i].transform, false);
            lockAnimations[i + 1] = locks[i].AddComponent<Animation>();
            lockAnimations[i + 1].clip = new AnimationClip();
        }
        var collections = Add<ContestEditDeck_UI_Collections>("Collections", canvas, c =>
        {
            Set(c, "_refCollectionBlocks", blocks);
            Set(c, "_refCollectionLocks", locks);
            Set(c, "_lockAnimations", lockAnimations);
            Set(c, "_refScrollRect", scroll);
        });
        var deck = new GameObject("Deck");
        deck.transform.SetParent(canvas, false);
        var slots = new ContestEditDeck_UI_PlayerDeckSlot[10];
        for (int i = 0; i < 10; i++)
            slots[i] = Add<ContestEditDeck_UI_PlayerDeckSlot>("Slot" + (i + 1), deck.transform, s =>
            {
                // Its Button and Image are the ones its RequireComponent adds.
                var button = s.GetComponent<Button>();
                button.onClick.AddListener(s.ClearBar);
                Set(s, "_btnComponent", button);
                Set(s, "_imgComponent", s.GetComponent<Image>());
                Set(s, "Index", i);
            });
        var selected = Add<ContestEditDeck_UI_CardSelected>("CardSelected", canvas, p =>
        {
            Set(p, "_descriptionDisplay", Add<UI_CardDescriptionTextDisplay>("Description", p.transform));
            Set(p, "_btnAddToDeck", Add<ContestEditDeck_UI_BtnAddToDeck>("BtnAddToDeck", p.transform, b =>
            {
                var button = b.GetComponent<Button>();
                button.onClick.AddListener(p.AddSelectedCardToDeck);
                Set(b, "_btnComponent", button);
                Set(b, "_imgComponent", b.GetComponent<Image>());
            }));
            Button(p.transform, "BtnClose", p.Hide);
        }, false);
        var points = Add<Contest_UI_RemainingPMs>("RemainingPMs", canvas);
        var warning = Add<EditorDeck_WarningPopUp>("WarningPopUp", canvas, w => Button(w.transform, "BtnClose", w.Hide), false);
        var timer = ContestTimer(canvas);
        Add<ContestEditDeck_Manager>("ContestEditDeck_Manager", canvas, m =>
        {
            Set(m, "_refContestController", timer);
            Set(m, "_refPrefabCard", Prefabs.ContestEditDeckCard());
            Set(m, "_refCollection", collections);
            Set(m, "_uiCardSelected", selected);
            Set(m, "_playerCardSlots", slots);
            Set(m, "_playerRemainingPMs", points);
            Set(m, "_refWarningPopup", warning);
            Button(m.transform, "BtnPlay", m.SaveDeckAndStartBoard);
        });
    }

    /// <summary>
    /// The card game's board (Scenes.Board, without the plain duel's continue button) with the contest's values:
    /// ContestBoard_ValuesSetup wakes first, so that the enemy and the magic points it sets are those the board
    /// starts with; the end panel's contest buttons lead on through its ChangeToNextScene.
    /// </summary>
    static void ContestBoard()
    {
        var points = Add<Contest_UI_RemainingPMs>("RemainingPMs");
        var timer = ContestTimer(null);
        var setup = Add<ContestBoard_ValuesSetup>("ContestBoard_ValuesSetup", null, s =>
        {
            Set(s, "_refRemainingPMs", points);
            Set(s, "_refContestController", timer);
        });
        Board(true);
        var end = BoardGameObjects.StaticInstance.EndGamePanelDisplay;
        Get<Button>(end, "_btnContestContinueWin").onClick.AddListener(() => setup.ChangeToNextScene(true));
        Get<Button>(end, "_btnContestContinueLose").onClick.AddListener(() => setup.ChangeToNextScene(false));
    }

    static AnimationClip[] ContestClips()
    {
        var clips = new AnimationClip[7];
        for (int i = 0; i < clips.Length; i++) clips[i] = new AnimationClip();
        return clips;
    }

    /// <summary>The contest's timer: its controller with the clock it shows.</summary>
    static ContestController ContestTimer(Transform parent)
    {
        return Add<ContestController>("ContestController", parent, c => Set(c, "_contestTimerUI", Add<ContestTimer_UI>("ContestTimer_UI", c.transform)));
    }
}
