/*
 * Prepares the contest reward screen for testing. It sets a current contest ending five minutes
 * ahead, partial points and scores from the inspector, an empty profile, the chosen subject and an
 * unsaved assignment named by assigmentName, then activates the reward manager object.
 */
using System.Collections.Generic;
using static AppConstants;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

public class DebugRewardContest : DebugProfile 
{
    [SerializeField]
    private string assigmentName;
    [Header("Objects Reference")]
    [SerializeField]
    private GameObject rewardManager;
    [SerializeField]
    private Text textPoints;
    [SerializeField]
    private Text textScoreWin;
    [SerializeField]
    private Text textScoreLose;
    [SerializeField]
    private GameObject withPoints;
    [SerializeField]
    private GameObject withoutPoints;

    [Header("Reward Debug Info")]
    public EnumSubjects2017 Subject = EnumSubjects2017.NUMEROMAGIA;
    public float Score = 5;
    public float BonusScore = 1;
    public int Points = 3;

    void Awake()
    {
		var newContest = new Contest_x_profile_BE{name = "Concurso 0",end_date = System.DateTime.Now.AddMinutes(5)};
		ComSessionValues.ComContestValues.SetCurrentContest (newContest);
		// Points, Score and BonusScore pass through unchanged, with defaults of 3, 5 and 1.
		ComSessionValues.ComContestValues.SetContestPartialPointsScore (Points, Score, BonusScore);

		// Artificial user creation and session setup.
		ComTrainingValues.SetSubjects (new DaoSubject().dbo_Select_All (), null);
		ComSessionValues.SetCurrentUser (new Profile_BE (), null);
		SessionValues.CurrentUserInfo.Assigments = new List<Assignment_x_profile_BE> ();
		ComTrainingValues.SetCurrentSubject (TrainingValues.Subjects.Find (x => x.id == (int)Subject), null);
		ComTrainingValues.SetCurrentAssignment (new Assignment_BE{ name = assigmentName }, null);

		// Activated only after every session value above has been set.
		rewardManager.SetActive(true);
    }
}
