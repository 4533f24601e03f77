/*
 * Seeds a training session from the local database: it loads the assignment numbered _asgmID,
 * makes it and its subject current for an empty profile, and builds the exercise list from its
 * exercises.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVIVIA;

public class DebugExercise : MonoBehaviour
{
	private static DebugExercise Instance = null;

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

	private void Debug_SetTestInfo()
	{
		ComSessionValues.SetCurrentUser (new DRAVIVIA.Profile_BE (), null);

		DRAVIVIA.Assignment_BE asg = new DaoAssignment().dbo_Select (_asgmID);
		ComTrainingValues.SetCurrentSubject (new DaoSubject().dbo_Select(asg.id_subject), null);
		ComTrainingValues.SetCurrentAssignment (asg, null);

		List<DRAVIVIA.Exercise_BE> exes = new DaoExercise().dbo_Select_ByAssignmentId(asg.id);
		List<ExerciseClass> exercises = ExerciseClass.FromExercises (exes);

		// An exercise list already in place is kept; only when none exists is the assignment reset
		// and the new list stored.
		if (TrainingValues.Exercises == null)
		{
			ComTrainingValues.InitializeCurrentAssignment (null);
			ComTrainingValues.SetListExercises (exercises, null);
		}
	}
}
