/*
 * Sets up the same training state from the assignment numbered _asgmID, but first registers a
 * current contest named "Concurso 0" that ends five seconds after Awake; a static Instance keeps
 * the first component across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVIVIA;

public class DebugExerciseContest : MonoBehaviour
{
	private static DebugExerciseContest Instance = null;
	public SessionTracker Tracker;

	public int _asgmID = 39;
	// Use this for initialization
	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this);
		} else {
			Destroy (this);
		}

		Debug_SetTestInfo ();
	}

	void Debug_SetTestInfo()
	{
		Contest_x_profile_BE contest;

		// The five-second end date makes the contest expire soon after the scene starts.
		contest = new Contest_x_profile_BE
		{
			name = "Concurso 0",
			end_date = System.DateTime.Now.AddSeconds(5)
		};
		ComSessionValues.ComContestValues.SetCurrentContest (contest);

		ComSessionValues.SetCurrentUser (new DRAVIVIA.Profile_BE (), null);

		// The assignment must be read before the subject, because its id_subject selects which
		// subject to load.
		DRAVIVIA.Assignment_BE asg = new DaoAssignment().dbo_Select (_asgmID);
		ComTrainingValues.SetCurrentSubject (new DaoSubject().dbo_Select(asg.id_subject), null);
		ComTrainingValues.SetCurrentAssignment (asg, null);

		List<DRAVIVIA.Exercise_BE> exes = new DaoExercise().dbo_Select_ByAssignmentId(asg.id);
		List<ExerciseClass> exercises = ExerciseClass.FromExercises (exes);

		if (TrainingValues.Exercises == null)
		{
			ComTrainingValues.InitializeCurrentAssignment (null);
			ComTrainingValues.SetListExercises (exercises, null);
		}
	}
}
