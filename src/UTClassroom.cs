/// <summary>
/// Automates the classroom screens through a chain of UI tests. Each static coroutine first checks
/// that the expected scene is active and reports Incomplete through the callback if it is not. It
/// then waits for a named button, invokes that button's onClick and waits. It reports Correct or
/// Incorrect depending on which scene is active afterwards. The callback is the only output, so
/// callers pass a lambda that captures the result, as UTFlowController.LoopAUTest does.
/// </summary>
public class UTClassroom
{
	public static System.Collections.IEnumerator CorouTest_BtnGoToDownloaded(System.Action<AUTResult> onReturn)
	{
		// Precondition check: starting from any other scene gives Incomplete, which keeps a
		// skipped step distinct from a failed one.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "M_12_Classroom_Attach")
		{
			onReturn(AUTResult.Incomplete);
			yield break;
		}
		// Polls every frame with no timeout, so if the button never appears the coroutine never
		// finishes and onReturn is never called.
		yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("BtnGoDownloaded") != null);
		UnityEngine.GameObject.Find("BtnGoDownloaded").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		yield return new UnityEngine.WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_08_Assignment");
		// The half-second pause gives the newly loaded scene time to set itself up before the
		// training mode is read.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		AUTResult result = AUTResult.None;
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_08_Assignment")
		{
			// Reaching the assignment scene alone is not enough; the training mode must also be
			// Classroom.
			if (TrainingValues.Mode == TrainingValues.AssignmentMenuMode.Classroom)
			{
				result = AUTResult.Correct;
			}
			else
			{
				result = AUTResult.Incorrect;
			}
		}
		else
		{
			result = AUTResult.Incorrect;
		}
		onReturn(result);
		yield break;
	}

	public static System.Collections.IEnumerator CorouTest_BtnGoToDownloadAvailable(System.Action<AUTResult> onReturn)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "M_13_Classroom_Welcome")
		{
			onReturn(AUTResult.Incomplete);
			yield break;
		}
		// This lambda returns a GameObject, so WaitUntil relies on UnityEngine.Object's implicit
		// bool conversion, which is false for a missing object.
		yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("BtnDownloadAvailable"));
		UnityEngine.GameObject.Find("BtnDownloadAvailable").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		// There is no wait on the scene name here, so whichever scene is active after one second
		// decides the result, and a slower load reads as Incorrect.
		yield return new UnityEngine.WaitForSeconds(1f);
		AUTResult result = AUTResult.Incorrect;
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_14_Classroom_Download")
		{
			result = AUTResult.Correct;
		}
		onReturn(result);
		yield break;
	}

	public static System.Collections.IEnumerator CorouTest_BtnDownloadContent(System.Action<AUTResult> onReturn)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "M_14_Classroom_Download")
		{
			onReturn(AUTResult.Incomplete);
			yield break;
		}
		yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("BtnDownload") != null);
		UnityEngine.GameObject.Find("BtnDownload").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		// The download first shows a progress popup, which Find matches by its instantiated clone
		// name.
		yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("PopupProgress(Clone)") != null);
		// Find only returns active objects, so this condition stays false until btnAgree exists
		// and is active.
		yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("btnAgree") != null);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		UnityEngine.GameObject.Find("btnAgree").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		AUTResult result = AUTResult.None;
		// After agreeing, the download flow should return to the welcome screen, so success is
		// judged by that scene rather than the download screen.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_13_Classroom_Welcome")
		{
			result = AUTResult.Correct;
		}
		else
		{
			result = AUTResult.Incorrect;
		}
		onReturn(result);
		yield break;
	}

	public static System.Collections.IEnumerator CorouTest_BtnReturnToMainMenu(System.Action<AUTResult> onReturn)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "M_13_Classroom_Welcome")
		{
			onReturn(AUTResult.Incomplete);
			yield break;
		}
		yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("BtnReturn") != null);
		UnityEngine.GameObject.Find("BtnReturn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		// The result is read once, after half a second, rather than by waiting for the menu scene.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_06_AppMenu")
		{
			onReturn(AUTResult.Correct);
		}
		else
		{
			onReturn(AUTResult.Incorrect);
		}
		yield break;
	}
}
