/*
 * Runs the channeling quiz scene. Awake works out how many questions to ask, loads that many
 * exercises for the current enemy, passes them to CommandInitGameValues.SetCanalizationExercises
 * and queues their images. Start and the answer handler read the exercises back from
 * GameValues.LCanalizationExercises. Each question is shown through the ExerciseUI only after its
 * images are loaded, and each Finished callback scores the answer and moves to the next question.
 * After the last answer the score is stored as channeling points, the image queue is cleared and
 * the board scene is loaded.
 */
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;

//==========================================================================================================================================
public class ChannelingLabelFill : MonoBehaviour
{
    //[-----------------------------------------------------]
    [Header("Objects References")]
    [SerializeField] private UnityEngine.UI.Text _refTitle;
    [SerializeField] private UnityEngine.UI.Text _refScore;
    [SerializeField] private GameObject _refResult;
    [SerializeField] private GameObject _refBtnCheckAnswer;
    [SerializeField] private ExerciseUI _refExerciseUI;

    //[-----------------------------------------------------]
    [Header("Scene Values")]
    public string Grade;
    public int CurrentQuestion;
    public int Score;
    public int CurrentCorrectAnswer;
    /// <summary>
    /// Numero total de preguntas segun si estan diferenciadas las del ability vs. las del chaneling.
    /// </summary>
    public int TotalQuestions;

    /// <summary>
    /// When true, Awake skips counting deck cards and keeps the TotalQuestions value set in the
    /// Inspector.
    /// </summary>
    public bool testing; // es true cuando lo usas enel monojuego

    //-----------------------------------------------------]
    void Awake()
    {
        if (!testing)
        {
            List<Card_BE> cards = new DaoCard().dbo_Select_All();
            int count = 0;
            // Sums counter_deck over the user's cards that are in the deck (counter_deck not 0)
            // and whose card record has a non-zero id_ability; for example, two such cards with
            // counter_deck 3 and 1 give 4 questions.
            SessionValues.CurrentUserInfo.Cards.FindAll(uCard => uCard.counter_deck != 0 && cards.Find(card => card.id == uCard.id_card).id_ability != 0).ForEach(x => { count += x.counter_deck; });
            // A sum of zero or less becomes 0, which sends the scene straight back to the board
            // below.
            TotalQuestions = ( count > 0 ) ? count : 0;
        }

        //---

        if (TotalQuestions == 0 || GameValues.EndGameMode)
        {
            // With nothing to ask, or while the game is ending, the quiz is skipped and no
            // exercises are loaded.
            ComSceneSwitch.GoBoardGameScene(gameObject);
        }
        else
        {
            List<Exercise_BE> lstExercise = new DaoExercise().dbo_Select_ByCountAndEnemy(TotalQuestions, GameValues.CurrentEnemy);
            List<ExerciseClass> lstExerc = ExerciseClass.FromExercises(lstExercise);
            // TotalQuestions is replaced by the number of exercises actually built, which can be
            // fewer than requested, so the title and the end check follow the real list.
            TotalQuestions = lstExerc.Count;

            //---
            if (ProjectValues.AllowDebugging)
                Debug.Log("Enemigo actual: " + GameValues.CurrentEnemy + " /// Preguntas obtenidas: " + lstExerc.Count);
            //---

            CommandInitGameValues.SetCanalizationExercises(lstExerc, gameObject); //set gameValues.LCanalizationExercises

            // An empty result leaves the scene before any images are queued.
            if (TotalQuestions == 0)
            {
                ComSceneSwitch.GoBoardGameScene(gameObject);
                return;
            }

            ImageImporter.AddAllImagesToImportQueue(lstExerc);

            //---
            if (ProjectValues.AllowDebugging)
                Debug.Log("***Exercises from Set");
            //---
        }
    }

    void Start()
    {
        // Guards against a null or empty list when Awake switched scenes without loading
        // exercises.
        if (GameValues.LCanalizationExercises != null && GameValues.LCanalizationExercises.Count > 0)
        {
            // The question is shown only once its images are loaded, because ExerciseUI pulls the
            // question graphic from the importer while building the panel.
            ImageImporter.WaitAllImageLoadCoroutine(GameValues.LCanalizationExercises[CurrentQuestion], delegate
            {
                SetQuestion(CurrentQuestion);
            });
        }
    }

    //[-----------------------------------------------------]
    public void SetQuestion(int currentQuestion)
    {
        _refTitle.text = GetTitleText();
        _refScore.text = GetScoreText();

        // Clear drops the previous Finished subscriber before the handler is added again, so each
        // answer runs the handler once and not once per question already shown.
        _refExerciseUI.Clear();
        _refExerciseUI.Exercise = GameValues.LCanalizationExercises[currentQuestion];
        // GUIMode is taken from the assignment's id_gui and decides which answer layout
        // ExerciseUI.LoadAnswerUI builds.
        _refExerciseUI.Exercise.GUIMode = new DaoAssignment().dbo_Select(_refExerciseUI.Exercise.IdAssignment).id_gui;
        _refExerciseUI.Finished += _refExerciseUI_Finished;
        _refExerciseUI.Reload();
    }

    //[-----------------------------------------------------]
    void _refExerciseUI_Finished(Exercise_x_profile_BE obj)
    {
        // Only a Correct result adds a point; Incorrect or Incomplete leave the score unchanged.
        if (_refExerciseUI.Result == AppConstants.EnumExerciseStatus.Correct) Score++;

        CurrentQuestion++;

        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);

        // For example, with TotalQuestions 4, the fourth answer raises CurrentQuestion to 4 and
        // the quiz ends.
        if (CurrentQuestion < TotalQuestions) 
        {
            ImageImporter.WaitAllImageLoadCoroutine(GameValues.LCanalizationExercises[CurrentQuestion], delegate
            {
                SetQuestion(CurrentQuestion);
            });
        }
        else
        {
            //---
            if (ProjectValues.AllowDebugging)
                Debug.Log("gameValues.CurrentCorrectAnswer " + CurrentCorrectAnswer);
            //---

            CommandInitGameValues.SetChannelingPoints(Score, "Seteados puntos del Channeling::: " + Score + "  ", gameObject);

            ImageImporter.StaticInstance.StopAndClearAll();
            ComSceneSwitch.GoBoardGameScene(gameObject);
        }
    }

    //[-----------------------------------------------------]
    string GetTitleText()
    {
        // CurrentQuestion is zero-based, so the first question reads as "Pregunta 1 de N".
        return ("Pregunta " + (CurrentQuestion + 1) + " de " + TotalQuestions);
    }

    //[-----------------------------------------------------]
    string GetScoreText()
    {
        return Score + "";
    }
}
//==========================================================================================================================================
