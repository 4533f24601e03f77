/*
 * Builds a fake reward scenario: all subjects, an empty profile with no assignments, the subject
 * whose id matches Subject, NumExecises logged statuses and an assignment for that subject.
 */
using System.Collections.Generic;
using static AppConstants;
using UnityEngine;
using DRAVIVIA;

#pragma warning disable RECS0029 // Warns when a method that returns a value can finish execution without returning a value

public class DebugReward : DebugProfile {
    [Header("Reward Debug Info")]
    
    public EnumSubjects2017 Subject = EnumSubjects2017.NUMEROMAGIA;
    public int NumExecises = 10;
    public int NumCorrects = 5;
    public int NumIncorrect = 3;
	
    void Awake()
    {
		ComTrainingValues.SetSubjects (new DaoSubject().dbo_Select_All (), null);
		ComSessionValues.SetCurrentUser (new Profile_BE(), null);
		SessionValues.CurrentUserInfo.Assigments = new List<Assignment_x_profile_BE>();
		ComTrainingValues.SetCurrentSubject (TrainingValues.Subjects.Find(x =>x.id == (int)Subject), null);
		int counterCorrects = NumCorrects;
		int counterIncorrects = NumIncorrect;

		for(int i = 0; i < NumExecises; i++)
		{
			// Each counter drops every time it is tested, so with 10, 5 and 3 the log holds 5
			// Correct, 3 Incorrect and 2 Incomplete.
			var status = counterCorrects-- > 0 ? EnumExerciseStatus.Correct : counterIncorrects-- > 0 ? EnumExerciseStatus.Incorrect : EnumExerciseStatus.Incomplete;
			TrainingValues.CurrentExercisesLog.Add(new Exercise_x_profile_BE{status = status});
		}

		// Find with an always-true predicate takes the first assignment for the default grade and
		// subject, or null when there is none.
		ComTrainingValues.SetCurrentAssignment (new DaoAssignment().dbo_Select_ByGradeAndSubjectId(Profile.DEFAULT_GRADE_RANGE.Key, TrainingValues.CurrentSubject.id).Find (x => true), null);
        
    }
}
