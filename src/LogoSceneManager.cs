/*
 * Runs the logo scene. Once OnLoadingAnimationStart's signal sets _isLoadingAnimationStarted,
 * Update polls AppConfig every frame to decide the next step. In priority order, it shows an
 * update popup when AppConfig waits for the user's APK update answer, resumes a waiting loading
 * scene, starts the UpdateManager when a data update is required, or otherwise goes to the profile
 * menu scene. _isApkUpdatePopupShow keeps the popup from opening again on later frames until the
 * user answers.
 */
using static OMUtilities;
using UnityEngine;

public sealed class LogoSceneManager : MonoBehaviour
{

	#region CONSTANTS

	/// <summary>
	/// Prefix added to this class's log messages.
	/// </summary>
	private static readonly string CN = OMUtilities.DebugClassNameLabel<LogoSceneManager>();

	#endregion

	#region SETTINGS SERIALIZED

	/// <summary>
	/// Enabled and activated when a data update is needed. If it is unset, the scene goes straight
	/// to the profile menu instead.
	/// </summary>
	[SerializeField]
	private UpdateManager _refUpdateManager;

	#endregion

	#region FIELDS

	private bool _isApkUpdatePopupShow;
	/// <summary>
	/// Stays false until OnLoadingAnimationStart's signal runs, so Update does nothing before then.
	/// </summary>
	private bool _isLoadingAnimationStarted;

	#endregion

	#region METHODS

	private void Awake()
	{
	}

	private void Update()
	{
		// Both conditions must hold before StaticInstance is read.
		if (_isLoadingAnimationStarted && AppConfig.StaticExists)
		{
			// Only one of these branches runs per frame, and the earlier ones take priority.
			if (AppConfig.StaticInstance.WaitForUserApkUpdateConfirmation && !_isApkUpdatePopupShow)
			{
				ShowAPKUpdateConfirmation();
			}
			else if (AppConfig.StaticInstance.WaitLoadingScene)
			{
				AppConfig.StaticInstance.ContinueAfterWaitLoadingScene();
			}
			else if (AppConfig.StaticInstance.IsAppInitialConfigFinished && ProjectValues.RequireDataUpdate)
			{
				//UPDATE TEMP DATA
				if (_refUpdateManager != null)
				{
					_refUpdateManager.enabled = true;
					_refUpdateManager.gameObject.SetActive(true);
				}
				else
				{
					if (ProjectValues.AllowDebugging)
						Debug.LogError(CN + "¡No se encontro el objeto UpdateManager para realizar la actualización!");
					ComSceneSwitch.GoProfileMenuScene();
				}
				// Disabling this component stops Update, so this data-update path runs at most
				// once.
				enabled = false;
			}
			else if (AppConfig.StaticInstance.IsAppInitialConfigFinished)
			{
				ComSceneSwitch.GoProfileMenuScene();
			}
		}
	}

	private void ShowAPKUpdateConfirmation()
	{
		_isApkUpdatePopupShow = true;
		// The popup is parented to the Canvas above this object, and the lambda runs when the user
		// answers.
		PopupConfirmation.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Nueva versión disponible. ¿Deseas actualizar?", (s, e) =>
		{
			#region DEBUGGING
			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "Respuesta de usuario: " + e.Answer);
			#endregion

			switch (e.Answer)
			{
				case BasePopup.DialogResult.Agree:
					if (ProjectValues.IsPlayStoreApkMode)
					{
						#region DEBUGGING
						if (ProjectValues.AllowDebugging)
							Debug.Log(CN + "Enviando a la web de actualización.");
						#endregion

						// In Play Store mode the app opens the update URL and quits, leaving
						// _isApkUpdatePopupShow set to true.
						Application.OpenURL(WebServicesURLs.APK_UPDATE_URL);
						Application.Quit();
					}
					else
					{
						#region DEBUGGING
						if (ProjectValues.AllowDebugging)
							Debug.Log(CN + "Solicitando descarga de APK.");
						#endregion

						// Otherwise the APK update coroutine runs on this component. When it calls
						// back, it reports to AppConfig and clears the flag, so the popup can show
						// again if AppConfig still waits.
						StartCoroutine(ApkUpdate.UpdateAkpWithUI(FindObjectOfType<Canvas>(), ProjectValues.ApkUpdateInfo, false, () =>
						{
							AppConfig.StaticInstance.OnUserApkUpdateResponce(true);
							_isApkUpdatePopupShow = false;
						}));
					}
					break;
				case BasePopup.DialogResult.Cancel:
					#region DEBUGGING
					if (ProjectValues.AllowDebugging)
						Debug.LogWarning(CN + "No se ha realizado actualización APK, pueden ocurrir errores inesperados.");
					#endregion

					// Cancel and every other answer report true to AppConfig, the same value that
					// a finished download reports.
					AppConfig.StaticInstance.OnUserApkUpdateResponce(true);
					_isApkUpdatePopupShow = false;
					break;
				default:
					AppConfig.StaticInstance.OnUserApkUpdateResponce(true);
					_isApkUpdatePopupShow = false;
					break;
			}
		});
	}

	#endregion

	#region EVENTS

	public void OnLoadingAnimationStart()
	{
		// Sets the flag that Update waits for.
		System.Action logoEndSignal = () => { _isLoadingAnimationStarted = true; };
		// The permission notice is shown until its close callback stores this PlayerPrefs key.
		// While the notice is open, loading does not start.
		if (!PlayerPrefs.HasKey("IsStatePermissionInfoShowed"))
		{
			PopupMessage.ShowMessage("<size=120>¿Por qué se solicita permiso para realizar llamadas?</size><size=50>\n\n</size>Este permiso se solicita únicamente para identificar tu dispositivo y asociarlo a tu perfil.", BasePopup.DialogResult.Close, (e, o) =>
			{
				logoEndSignal();
				PlayerPrefs.SetInt("IsStatePermissionInfoShowed", 1);
			}, 1100);
		}
		else
			logoEndSignal();
	}

	#endregion

}
