/*
 * Shows one contest exercise and reports its outcome. Reload must run after Exercise is set. It
 * destroys the previous question and answer objects, resets the result and timer, and shuffles the
 * alternatives. It then builds a question panel and an answer panel from prefabs chosen by
 * GUIMode. Picking an alternative enables the check button. Pressing that button marks the chosen
 * item, locks the answers and raises Finished with a record holding the status and the
 * milliseconds since the last load.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContestExerciseUI : MonoBehaviour
{
	#region Enums & Const

	private static readonly string CN 
		= nameof(ExerciseUI) + ": ";

	public enum ExerciseResult
	{
		Incomplete,
		Incorrect,
		Correct,
	}

	#endregion //Enums & Const

	[Header("Object References")]
	[SerializeField] GameObject _refQstContainer;
	[SerializeField] GameObject _refAnsContainer;
	[SerializeField] GameObject _refBtnCheck;

	[Header("Prefab References")]
	[SerializeField] GameObject _refAnsGUI_Text_Vert;
	[SerializeField] GameObject _refAnsGUI_Img_Horz;
	[SerializeField] GameObject _refAnsGUI_Input_Unique;
	[SerializeField] GameObject _refQstGUI_TextImg;

	QuestionContent _qstContent;
	AnswerContent _ansContent;

	/// <summary>
	/// Ensures the check-button listener is added only once across repeated Reload calls; otherwise
	/// one click would run the check several times.
	/// </summary>
	bool _onClickEventsAdded = false;

	/// <summary>
	/// Set in Start and again on each Reload, so timeSpent covers the time since the current
	/// exercise was loaded.
	/// </summary>
	DateTime startedTime;
	private void Start()
	{
        startedTime = SessionTracker.StaticInstance.SyncPlusAppTimeWithTicks;
	}

	/// <summary>
	/// Raised from ContinueNext once a selected answer has been checked; Clear removes every
	/// subscriber.
	/// </summary>
	public event Action<DRAVIVIA.Exercise_x_profile_BE> Finished;
	protected void OnFinished(DRAVIVIA.Exercise_x_profile_BE register)
	{
		if (Finished != null)
		{
			Finished(register);
		}
	}

	public ExerciseClass Exercise
	{
		get;
		set;
	}

	public AppConstants.EnumExerciseStatus Result 
	{
		get;
		set;
	}

	#region Public Methods

	public void Clear()
	{
		Finished = null;
	}

	public void Reload()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Reload.");
		}

		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(Exercise.ToString());
		}

		// Destruimos la pregunta actual si es que la hay
		if (_qstContent != null)
			DestroyImmediate(_qstContent.gameObject, true);

		// Destruimos la respuesta actual si es que la hay
		if (_ansContent != null)
			DestroyImmediate(_ansContent.gameObject, true);

		if (!_onClickEventsAdded)
		{
			_refBtnCheck.GetComponent<Button>().onClick.AddListener(CheckButton_OnClick);
			_onClickEventsAdded = true;
		}
        Result = AppConstants.EnumExerciseStatus.Incomplete;
        startedTime = SessionTracker.StaticInstance.SyncPlusAppTimeWithTicks;
		// Stays disabled until an alternative is clicked, when the ItemClicked handler added in
		// LoadAnswerUI turns it back on.
		_refBtnCheck.GetComponent<Button>().interactable = false;
		_refBtnCheck.SetActive(true);

		// Mezclar alternativas
		// The order is shuffled in place on the shared alternatives list.
		OMUtilities.ShuffleList(Exercise.alternatives);

		// Cargamos la pregunta
		LoadQuestionUI();

		// Cargamos la respuesta
		LoadAnswerUI();

		// Stops any coroutine still running on this component from earlier work.
		StopAllCoroutines();
	}

	private IEnumerator RefreshTime()
	{
		int exerTime = 0;

		while (gameObject.activeSelf)
		{
			yield return new WaitForSeconds(1);
			exerTime++;
		}
	}

	#endregion //Public Methods

	#region Protected & Private Methods

	private void LoadQuestionUI()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Cargando pregunta a UI...");
		}

		GameObject refQstUIPrefab;
		refQstUIPrefab = _refQstGUI_TextImg;

		// Instanciamos la pregunta.
		_qstContent = Instantiate(refQstUIPrefab).GetComponent<QuestionContent>();

		// Passing false keeps the prefab's local layout values instead of preserving its world
		// position under the container.
		_qstContent.transform.SetParent(_refQstContainer.transform, false);

		// An empty or null Graphic passes null instead of asking the importer for an image.
		_qstContent.SetQuestion(Exercise.Enunciate, string.IsNullOrEmpty(Exercise.Graphic) ? null : ImageImporter.StaticInstance.PullImportedImage(Exercise.Graphic));
	}

	private void LoadAnswerUI()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Cargando respuestas a UI...");
		}

		GameObject refAnsUIPrefab;
		// GUIMode 1, 3 and 5 pick dedicated prefabs. Any other value logs a warning when debugging
		// is allowed and falls back to the vertical text layout.
		switch (Exercise.GUIMode)
		{
		case 1: //ej vertical de texto
			refAnsUIPrefab = _refAnsGUI_Text_Vert;
			break;
		case 3: // mimicando el formato de input de texto
			refAnsUIPrefab = _refAnsGUI_Input_Unique;
			break;
		case 5: // ej horizontal de jpg
			refAnsUIPrefab = _refAnsGUI_Img_Horz;
			break;
		default:
			if (ProjectValues.AllowDebugging)
			{
				Debug.LogWarning(CN + "...no se ha definido prefab para el GUI de respuesta deseado!");
			}
			refAnsUIPrefab = _refAnsGUI_Text_Vert;
			break;
		}

		// Instanciamos las respuestas
		_ansContent = Instantiate(refAnsUIPrefab).GetComponent<AnswerContent>();

		// Activamos el boton de check al seleccionar una respuesta
		_ansContent.ItemClicked += delegate(int x)
		{
			// The subscription belongs to this answer panel instance, which the next Reload
			// destroys and replaces.
			_refBtnCheck.GetComponent<Button>().interactable = true;
		};

		// Añadimos las respuestas y cargamos
		_ansContent.AddAlternatives(Exercise.alternatives, Exercise.GUIMode, true);

		_ansContent.transform.SetParent(_refAnsContainer.transform, false);
	}

	private void CheckAnswerAndContinue()
	{
		// Takes the first AnswerContent under the container. Reload destroys the old one
		// immediately, so only the current panel is found here.
		AnswerItem refSelectedAnsItem
			= _refAnsContainer.GetComponentInChildren<AnswerContent>().SelectedAnswerItem;

		// Pressing check with no selection only logs a warning and leaves the exercise open.
		if (refSelectedAnsItem != null)
		{
			PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);

			refSelectedAnsItem.SetState(refSelectedAnsItem.IsCorrect
				? AnswerItem.ItemState.Correct
				: AnswerItem.ItemState.Incorrect);
			_refAnsContainer.GetComponentInChildren<AnswerContent>().SetAllItemsInteractable(false);
			// The check button is hidden so the same exercise cannot be scored twice.
			_refBtnCheck.SetActive(false);

			// Guardamos para el reporte el resultado
			Result = refSelectedAnsItem.IsCorrect
				? AppConstants.EnumExerciseStatus.Correct
				: AppConstants.EnumExerciseStatus.Incorrect;

			// Pasamos finalmente al siguiente ejercicio
			ContinueNext();
		}
		else
		{
			if (ProjectValues.AllowDebugging)
			{
				Debug.LogWarning(CN + "Se ha presionado el boton Revisar sin haber una respuesta seleccionada.");
			}
		}
	}

	private void ContinueNext()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "Finalizando ejercicio...");
		}

        // timeSpent counts milliseconds since the last Start or Reload, so a 12.5 s answer gives
        // 12500. Convert.ToInt32 rounds the double and throws on values beyond int range, which is
        // about 24.8 days.
        DRAVIVIA.Exercise_x_profile_BE newReg = new DRAVIVIA.Exercise_x_profile_BE
        {
            id_exercise = Exercise.Id,
            id_profile = SessionValues.CurrentUserInfo.Profile.id,
            id_assignment = Exercise.IdAssignment,
            status = Result,
            created = SessionTracker.StaticInstance.SyncPlusAppTime,
            timeSpent = System.Convert.ToInt32((SessionTracker.StaticInstance.SyncPlusAppTimeWithTicks - startedTime).TotalMilliseconds)
        };

		if (ProjectValues.AllowDebugging)
		{
            Debug.Log(CN + "Tiempo utilizado: "+ newReg.timeSpent + " milisegundos.");
		}

		if (ProjectValues.AllowDebugging)
		{
			Debug.Log(CN + "...ejercicio finalizado.");
		}

		OnFinished(newReg);
	}
    #endregion //Protected & Private Methods

    /// <summary>
    /// Wired to the check button by the first Reload.
    /// </summary>
    public void CheckButton_OnClick()
	{
		if (ProjectValues.AllowDebugging)
		{
			Debug.Log("CheckButton: Click");
		}

		CheckAnswerAndContinue();
	}


}
