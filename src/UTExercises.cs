/// <summary>
/// Plays through an exercise session automatically and checks the reward screen against the
/// answering strategy in CompleteMode. Each public wrapper either fixes one mode or picks one at
/// random, then delegates to CompleteAssignment. CompleteAssignment waits for the exercise scene
/// and answers one exercise every 30 seconds by clicking an AnswerItem. It presses check and
/// continue, and repeats until the scene changes. It then compares the exercise log that
/// AUTInterface stores under "CurrentExercisesLog" and the reward icon sprite with what the mode
/// should produce. AnswerThenOff is a separate test: it answers once, leaves through the return
/// button and accepts the confirmation popup.
/// </summary>
public class UTExercises
{
	/// <summary>
	/// Answering strategies: None always picks a wrong answer and Total always picks the correct
	/// one. MidLow and MidHigh switch between wrong and correct answers partway through the
	/// exercise list. In the shown code, Partial clicks an alternative at random.
	/// </summary>
	public enum CompleteMode
	{
		None,
		Partial,
		MidLow,
		MidHigh,
		Total
	}
	public static System.Collections.IEnumerator CompleteAssignmentRandomMode(System.Action<AUTResult> onReturn)
	{
		// GetValues returns all five members, and the integer overload of Random.Range excludes
		// its upper bound, so the index runs from 0 to 4 and every mode can be chosen.
		CompleteMode[] enumValues = (CompleteMode[])System.Enum.GetValues(typeof(CompleteMode));
		yield return CompleteAssignment(onReturn, enumValues[UnityEngine.Random.Range(0, enumValues.Length)]);
	}
	public static System.Collections.IEnumerator CompleteAssignmentNone(System.Action<AUTResult> onReturn)
	{
		yield return CompleteAssignment(onReturn, CompleteMode.None);
	}

	public static System.Collections.IEnumerator CompleteAssignmentMidLow(System.Action<AUTResult> onReturn)
	{
		yield return CompleteAssignment(onReturn, CompleteMode.MidLow);
	}

	public static System.Collections.IEnumerator CompleteAssignmentMidHigh(System.Action<AUTResult> onReturn)
	{
		yield return CompleteAssignment(onReturn, CompleteMode.MidHigh);
	}

	public static System.Collections.IEnumerator CompleteAssignmentTotal(System.Action<AUTResult> onReturn)
	{
		yield return CompleteAssignment(onReturn, CompleteMode.Total);
	}

	private static System.Collections.IEnumerator CompleteAssignment(System.Action<AUTResult> onReturn, CompleteMode mode)
	{
		yield return new UnityEngine.WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_09_Exercise");
		yield return new UnityEngine.WaitForSeconds(0.5f);
		// The scene is checked again after the pause, and ExerciseIndex must be 0, so the test
		// only starts at the first exercise of an assignment.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "M_09_Exercise" || TrainingValues.ExerciseIndex != 0)
		{
			onReturn(AUTResult.Incomplete);
			yield break;
		}
		System.Random rnd = new System.Random();
		bool partialDone = false;
		// Countdown from the exercise count. MidLow and MidHigh compare it with half that count to
		// decide when to switch from one kind of answer to the other.
		int currentExer = TrainingValues.Exercises.Count;
		while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_09_Exercise")
		{
			// Each exercise stays on screen for 30 seconds before it is answered.
			yield return new UnityEngine.WaitForSeconds(30f);
			ExerciseUI exeUI = UnityEngine.Object.FindObjectOfType<ExerciseUI>();
			AnswerItem[] answers = UnityEngine.GameObject.Find("AnswerContainer").GetComponentsInChildren<AnswerItem>();
			switch (mode)
			{
				case CompleteMode.None:
					System.Array.Find(answers, x => !x.IsCorrect).OnClick();
					break;
				case CompleteMode.MidLow:
					// With 6 exercises, Count / 2 is 3. currentExer takes the values 6, 5 and 4,
					// so the first three answers are wrong, and from then on every answer is
					// correct.
					if (currentExer > TrainingValues.Exercises.Count / 2)
					{
						currentExer--;
						System.Array.Find(answers, x => !x.IsCorrect).gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();

					}
					else
					{
						System.Array.Find(answers, x => x.IsCorrect).gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
					}
					break;
				case CompleteMode.MidHigh:
					// With 6 exercises, the comparison is >= 3. currentExer takes the values 6, 5,
					// 4 and 3, so the first four answers are correct and the rest are wrong.
					if (currentExer >= TrainingValues.Exercises.Count / 2)
					{
						currentExer--;
						System.Array.Find(answers, x => x.IsCorrect).gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
					}
					else
					{
						System.Array.Find(answers, x => !x.IsCorrect).gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
					}
					break;
				case CompleteMode.Partial:
					if (partialDone)
					{
						System.Array.Find(answers, x => x.IsCorrect).gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
						partialDone = true;
					}
					else
					{
						// The index is drawn from the current exercise's alternatives count, so it
						// stays inside answers only while both hold the same number of items.
						answers[rnd.Next(exeUI.Exercise.alternatives.Count)].gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
					}
					break;
				case CompleteMode.Total:
					System.Array.Find(answers, x => x.IsCorrect).gameObject.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
					break;
			}
			exeUI.CheckButton_OnClick();
			// The three-second wait leaves the check feedback on screen before continuing to the
			// next exercise.
			yield return new UnityEngine.WaitForSeconds(3f);
			exeUI.ContinueButton_OnClick();
			yield return OMUtilities.WaitWhileOrTime(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_09_Exercise", 1f);
		}
		// Leaving the exercise scene for any scene other than the reward screen counts as
		// Incorrect.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_10_ScoreReward")
		{
			var exers = AUTInterface.GetTempValue("CurrentExercisesLog") as System.Collections.Generic.List<DRAVIVIA.Exercise_x_profile_BE>;
			if (exers != null)
			{
				AUTResult result = AUTResult.None;
				// This pause lets the reward screen build its graphics before the icon is looked
				// up.
				yield return new UnityEngine.WaitForSeconds(1.5f);
				// In None mode the Icon child is expected to be absent, so a null result from Find
				// is part of that mode's success condition.
				UnityEngine.Transform graphicsRef = UnityEngine.GameObject.Find("Graphics").transform.Find("Icon");
				switch (mode)
				{
					case CompleteMode.None:
						if (!exers.Exists(x => x.status == AppConstants.EnumExerciseStatus.Correct) && graphicsRef == null)
						{
							result = AUTResult.Correct;
						}
						else
						{
							result = AUTResult.Incorrect;
						}
						break;
					case CompleteMode.Total:
						// Total requires every logged exercise to be Correct and the high coin
						// sprite to be shown. MidLow and MidHigh only need at least one correct
						// exercise, together with the low or medium sprite.
						if (exers.TrueForAll(x => x.status == AppConstants.EnumExerciseStatus.Correct) && graphicsRef.GetComponent<UnityEngine.UI.Image>().sprite.name == "ImgCoinIcon_HIGH")
						{
							result = AUTResult.Correct;
						}
						else
						{
							result = AUTResult.Incorrect;
						}
						break;
					case CompleteMode.MidLow:
						if (exers.Exists(x => x.status == AppConstants.EnumExerciseStatus.Correct) && graphicsRef.GetComponent<UnityEngine.UI.Image>().sprite.name == "ImgCoinIcon_LOW")
						{
							result = AUTResult.Correct;
						}
						else
						{
							result = AUTResult.Incorrect;
						}
						break;
					case CompleteMode.MidHigh:
						if (exers.Exists(x => x.status == AppConstants.EnumExerciseStatus.Correct) && graphicsRef.GetComponent<UnityEngine.UI.Image>().sprite.name == "ImgCoinIcon_MED")
						{
							result = AUTResult.Correct;
						}
						else
						{
							result = AUTResult.Incorrect;
						}
						break;
					// Reached only by Partial, which counts as Correct whenever the reward scene
					// appears and the log is present.
					default:
						result = AUTResult.Correct;
						break;
				}
				onReturn(result);
			}
			else
			{
				// A missing log means the state needed for the check was never recorded, so the
				// result is Incomplete rather than Incorrect.
				UnityEngine.Debug.Log("No se ha encontrado la información de escena necesaria en AUTInterface: AUTInterface.TempInfo.Training.CurrentExercisesLog");
				onReturn(AUTResult.Incomplete);
			}
		}
		else
		{
			onReturn(AUTResult.Incorrect);
		}
	}

	public static System.Collections.IEnumerator AnswerThenOff(System.Action<AUTResult> onReturn)
	{
		yield return new UnityEngine.WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_09_Exercise");
		// Waits for either a text answer or an image answer, since an exercise can use either kind
		// of answer prefab.
		yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("AnswerItem_Text(Clone)") != null || UnityEngine.GameObject.Find("AnswerItem_Img(Clone)") != null);
		yield return AUTInterface.SolicitateScreenshot();
		// Clicks whichever AnswerItem is found first, whether right or wrong; only the exit path
		// that follows is being tested.
		var answerObj = UnityEngine.Object.FindObjectOfType<AnswerItem>().gameObject;
		answerObj.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		var checkAnswer = UnityEngine.GameObject.Find("ExerciseUI");
		checkAnswer.GetComponent<ExerciseUI>().CheckButton_OnClick();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		checkAnswer.GetComponent<ExerciseUI>().ContinueButton_OnClick();
		yield return new UnityEngine.WaitForSeconds(1.5f);
		var returnButton = UnityEngine.GameObject.Find("BtnReturn");
		returnButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		yield return AUTInterface.SolicitateScreenshot();
		yield return new UnityEngine.WaitForSeconds(1);
		// The return button opens a confirmation popup, and agreeing to it should lead back to the
		// assignment scene.
		var popUp = UnityEngine.GameObject.Find("PopupConfirmation(Clone)");
		popUp.GetComponent<PopupConfirmation>().Agree();
		yield return new UnityEngine.WaitForSeconds(1.5f);
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_08_Assignment")
		{
			onReturn(AUTResult.Correct);
		}
		else
		{
			onReturn(AUTResult.Incorrect);
		}
		yield return null;
	}
}
