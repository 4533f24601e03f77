/// <summary>
/// Chains test coroutines into flows. Each step reports through a callback that writes into a
/// captured local variable. A later step runs only after the previous one reported Correct. The
/// last reported result is passed to onReturn.
/// </summary>
public class UTFlowController
{
	public static System.Collections.IEnumerator CreateOffline(System.Action<AUTResult> onReturn)
	{
		AUTResult result = AUTResult.Incomplete;
		yield return UTProfiles.Create.EnterCreateProfile(x => result = x);
		if (result == AUTResult.Correct)
		{
			yield return UTProfiles.Create.CreateProfileOffline(x => result = x);
			if (result == AUTResult.Correct)
			{
				yield return UTProfiles.CourTest_SelectProfile_Offline(x => result = x);
			}
		}
		onReturn(result);
	}

	public static System.Collections.IEnumerator LoopTrainingSection(System.Action<AUTResult> onReturn, int loopLength)
	{
		// One training pass: select a subject, select an assignment, complete it in a random mode,
		// continue past rewards and exit, with a wait step between stages.
		System.Func<System.Action<AUTResult>, System.Collections.IEnumerator>[] flow = new System.Func<System.Action<AUTResult>, System.Collections.IEnumerator>[]
		{
		UTTraining.CorouTest_SelectSubject,
		UTProviders.UTMinionProvider.WaitTime1,
		UTAssignments.SelectAssignment,
		UTProviders.UTMinionProvider.WaitTime1,
		UTExercises.CompleteAssignmentRandomMode,
		UTProviders.UTMinionProvider.WaitTime1,
		UTRewards.Continue,
		UTProviders.UTMinionProvider.WaitTime1,
		UTAssignments.ExitAssignment,
		};
		yield return LoopAUTest(onReturn, flow, loopLength);
	}

	public static System.Collections.IEnumerator LoopAUTest(System.Action<AUTResult> onReturn, System.Func<System.Action<AUTResult>, System.Collections.IEnumerator>[] tests, int loopLength)
	{
		// If loopLength is zero or negative, or tests is empty, no step runs and None is reported.
		AUTResult flowResult = AUTResult.None;
		for (int i = 0; i < loopLength; i++)
		{
			foreach (var test in tests)
			{
				// Yielding the nested enumerator runs the step to completion first. If a step ends
				// without calling its callback, flowResult keeps the previous step's value.
				yield return test(result =>			 flowResult = result);
				if (flowResult != AUTResult.Correct)
				{
					break;
				}
			}
			if (flowResult != AUTResult.Correct)
			{
				// The inner break only leaves the foreach, so this second check is needed to stop
				// the outer loop as well.
				break;
			}
		}
		onReturn(flowResult);
	}
}
