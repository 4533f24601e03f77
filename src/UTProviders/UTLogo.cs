/*
 * Tests the app's startup paths: plain launch without an update, detection of the update prompt,
 * applying a content update, and accepting the APK update confirmation. Each test waits on scene
 * names, on the PopupMessage or PopupProgress singletons and their exact message text, or on named
 * objects, and then reports through the callback. UpdateContent requires the update prompt to be
 * showing already, so it must follow a step such as InitAppWithUpdate that waits for that prompt.
 */
namespace UTProviders
{
	public class UTLogo
	{
		public static System.Collections.IEnumerator InitAppNoUpdate(System.Action<AUTResult> onReturn)
		{
			yield return AUTInterface.SolicitateScreenshot();
			// There is no timeout, so this test can only report Correct or never finish.
			yield return new UnityEngine.WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore");
			onReturn(AUTResult.Correct);
		}

		public static System.Collections.IEnumerator InitAppWithUpdate(System.Action<AUTResult> onReturn)
		{
			// All three conditions must hold together, and the message must match the expected
			// text exactly.
			yield return new UnityEngine.WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_02_Update" && PopupMessage.Exists && PopupMessage.StaticInstance.Message == "Nuevo contenido disponible para descargar");
			onReturn(AUTResult.Correct);
		}

		public static System.Collections.IEnumerator UpdateContent(System.Action<AUTResult> onReturn)
		{
			// Same condition as InitAppWithUpdate, but checked once instead of awaited, so a
			// prompt that has not appeared yet gives Incomplete.
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "M_02_Update" || !PopupMessage.Exists || PopupMessage.StaticInstance.Message != "Nuevo contenido disponible para descargar")
			{
				onReturn(AUTResult.Incomplete);
				yield break;
			}
			PopupMessage.StaticInstance.Agree();
			// The update is considered finished once the progress popup shows its completion text.
			yield return new UnityEngine.WaitUntil(() => PopupProgress.Exists && PopupProgress.StaticInstance.Message == "Actualización completada");
			yield return new UnityEngine.WaitForSeconds(1);
			PopupProgress.StaticInstance.Agree();
			yield return new UnityEngine.WaitForSeconds(0.5f);
			AUTResult result = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore" ? AUTResult.Correct : AUTResult.Incorrect;
			onReturn(result);
		}

		public static System.Collections.IEnumerator UpdateAPK(System.Action<AUTResult> onReturn)
		{
			yield return new UnityEngine.WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "01_Logo");
			yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("PopupConfirmation(Clone)") != null);
			// SessionTracker must exist before the button press, because its focus flag decides
			// the result afterwards.
			yield return new UnityEngine.WaitUntil(() => UnityEngine.GameObject.Find("SessionTracker") != null);
			var buttonListener = UnityEngine.GameObject.Find("btnAceptar");
			buttonListener.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			yield return new UnityEngine.WaitForSeconds(1);
			// Passes only if the app no longer has focus one second after the accept button is
			// pressed.
			if (!UnityEngine.GameObject.Find("SessionTracker").GetComponent<SessionTracker>()._AppHasFocus)
			{
				onReturn(AUTResult.Correct);
			}
			else
			{
				onReturn(AUTResult.Incorrect);
			}
		}
	}
}
