/*
 * Forces contest session values for testing, with each group gated by its own inspector flag: list
 * mode, five upcoming contests, a current contest with remaining time and score, completed and
 * remaining assignment lists, and the end-of-contest state. Awake always logs an error first.
 */
using System;
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;
using Random = UnityEngine.Random;

public class DebugProfileContest : AppDebug
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<DebugProfileContest>();
	[Space(10)]
	[Header("Contest Mode")]
	public bool SetContestMode;
	public SessionValues.ContestValues.ContestListMode ContestMode;
	
	[Space(10)]
    [Header("Upcoming List")]
    public bool SetUpcomingList;

	[Space(10)]
    public bool SetContestProfile;
    public int RemainingSeconds;
    public float Score;

	[Space(10)]
    public bool SetAssigments;
    public int NumCompleated;
    public int NumRemaining;

	[Space(10)]
	public bool EndOfContestMode;

    void Awake()
    {
        Debug.LogError(CN+"¡Debug activo!");

		if(SetContestMode)
		{
			SessionValues.ContestValues.CurrentListMode = ContestMode;
		}

        if(SetUpcomingList)
        {
            var contests = new List<Contest_BE>();
            Contest_BE contest; 
            
            // Start dates straddle now. TimeSpan(days, hours, minutes, seconds) is negative for i
            // from 0 to 3, so subtracting it moves the date forward. For example, i 0 gives now
            // plus 1 day 3 hours 5 seconds, i 3 gives now plus 5 seconds, and i 4 gives now minus
            // 59 minutes 55 seconds.
            for(int i = 0; i < 5; i++)
            {
                contest = new Contest_BE
                {
                    name = "Concurso " + i,
                    start_date = DateTime.Now.Subtract(new TimeSpan(i == 0? -1:0,-3 + i, 0, -5))
                };
                contests.Add(contest);
            }
            ComSessionValues.ComContestValues.SetUpcomingContests(contests);
        }

        if(SetContestProfile)
        {
            var contest = new Contest_x_profile_BE
            {
                name = "Concurso 0",
                end_date = DateTime.Now.AddSeconds(RemainingSeconds),
                score = Score
            };
            ComSessionValues.ComContestValues.SetCurrentContest(contest);
        }

        if(SetAssigments)
        {
            var assignments = new List<Assignment_BE>();
            // Names are numbered across both lists, so with 2 completed and 3 remaining they are
            // Tomo 0 and 1, then Tomo 2 to 4. Unity's integer Random.Range excludes its upper
            // bound, which gives subjects 7 to 10 and topics 1 to 15.
            for(int i = 0; i < NumCompleated; i++)
            {
                assignments.Add(new Assignment_BE{name = "Tomo " + i, 
                                id_subject = Random.Range(7, 11),
                                id_topic = Random.Range(1, 16)});

            }
            SessionValues.ContestValues.CompleatedAssignments = assignments;

            assignments = new List<Assignment_BE>();
            for(int i = NumCompleated; i < NumCompleated + NumRemaining; i++)
            {
                assignments.Add(new Assignment_BE{name = "Tomo " + i,
								id_subject = Random.Range(7, 11),
								id_topic = Random.Range(1, 16)});

            }
            SessionValues.ContestValues.RemainingAssignments = assignments;

        }

	    if (EndOfContestMode)
	    {
		    ComSessionValues.ComContestValues.StartContestAdventure();
		    SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated = 7;
		    Debug.Log("Fin del concurso activado.");
	    }


    }
}
