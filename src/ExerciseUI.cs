/*
 * Shows one exercise at a time. Reload removes the previous question and answer panels, resets
 * buttons and messages, shuffles the alternatives, and builds a question panel and an answer panel
 * chosen by Exercise.GUIMode. Clicking an answer enables Check, and Check marks the selected item,
 * locks the answers, sets Result and shows the matching Continue button. Continue builds an
 * Exercise_x_profile_BE record with the status and time spent, then raises Finished. Callers set
 * Exercise before Reload and use Clear to drop old Finished subscribers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DRAVIVIA;
using UnityEngine.Events;

//==========================================================================================================================================
public class ExerciseUI : MonoBehaviour
{
    //[-----------------------------------------------------]
    public enum ExerciseResult
    {
        Incomplete,
        Incorrect,
        Correct
    }

    //[-----------------------------------------------------]
    private static readonly string CN = typeof ( ExerciseUI ).Name + ": ";

    //[-----------------------------------------------------]
    [Header("Object References")]
    [SerializeField] private GameObject _refQstContainer;
    [SerializeField] private GameObject _refAnsContainer;
    [SerializeField] private GameObject _refBtnCheck;
    [SerializeField] private GameObject _refBtnCntRed;
    [SerializeField] private GameObject _refBtnCntGreen;
    [SerializeField] private GameObject _refCheckMessages_Correct;
    [SerializeField] private GameObject _refCheckMessages_Incorrect;
    
    //[-----------------------------------------------------]
    [Header("Prefab References")]
    [SerializeField] private GameObject _refAnsGUI_Text_Vert;
    [SerializeField] private GameObject _refAnsGUI_Img_Horz;
    [SerializeField] private GameObject _refAnsGUI_Input_Unique;
    [SerializeField] private GameObject _refQstGUI_TextImg;

    /// <summary>
    /// The current panels are kept so Reload can destroy them before building new ones, leaving one
    /// question and one answer panel in the containers.
    /// </summary>
    private QuestionContent _qstContent;
    private AnswerContent _ansContent;

    /// <summary>
    /// Keeps repeated Reload calls from adding the button listeners again, which would run
    /// CheckAnswer or ContinueNext several times per click.
    /// </summary>
    private bool _onClickEventsAdded = false;

    //[-----------------------------------------------------]
    public event Action<Exercise_x_profile_BE> Finished;
    public ExerciseClass Exercise { get; set; }
    public AppConstants.EnumExerciseStatus Result { get; set; }
    /// <summary>
    /// Set only in Start; Reload does not reset it, so timeSpent is measured from this component's
    /// Start.
    /// </summary>
    DateTime startedTime;

    //[-----------------------------------------------------]
    protected void OnFinished(Exercise_x_profile_BE register)
    {
        // The check covers the case with no subscribers, such as right after Clear.
        if (Finished != null)
            Finished(register);
    }

    //[-----------------------------------------------------]
    void Start()
    {
        // The Inspector value for the question prefab is replaced here with
        // PrefabLib.Training.QuestionContent.
        _refQstGUI_TextImg = PrefabLib.Training.QuestionContent;
        startedTime = SessionTracker.StaticInstance.SyncPlusAppTimeWithTicks;
    }

    //[-----------------------------------------------------]
    public void Clear()
    {
        // Setting the event to null inside its own class removes every handler at once.
        Finished = null;
    }

    //[-----------------------------------------------------]
    public void Reload()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(( CN + "Reload." ));

        if (ProjectValues.AllowDebugging)
            Debug.Log(Exercise.ToString());
        
        // DestroyImmediate removes the old panels right away instead of at the end of the frame,
        // so the containers never hold two panels at once.
        if( _qstContent != null )
            DestroyImmediate(_qstContent.gameObject, true);

        if( _ansContent != null )
            DestroyImmediate(_ansContent.gameObject, true);

        if( !_onClickEventsAdded )
        {
            _refBtnCheck.GetComponent<Button>().onClick.AddListener(CheckButton_OnClick);
            _refBtnCntRed.GetComponent<Button>().onClick.AddListener(ContinueButton_OnClick);
            _refBtnCntGreen.GetComponent<Button>().onClick.AddListener(ContinueButton_OnClick);
            _onClickEventsAdded = true;
        }

        Result = AppConstants.EnumExerciseStatus.Incomplete;
              
        // Check is shown but disabled until an answer item is clicked (see ItemClicked in
        // LoadAnswerUI).
        _refBtnCheck.GetComponent<Button>().interactable = false;
        _refBtnCheck.SetActive( true );
        _refBtnCntRed.SetActive( false );
        _refBtnCntGreen.SetActive( false );
        _refCheckMessages_Correct.SetActive( false );
        _refCheckMessages_Incorrect.SetActive( false );

        //Correr y desordenar las respuestas
        OMUtilities.ShuffleList(Exercise.alternatives); //Ordenar aleatoriamente la lista de respuestas (alternativas)

        // The alternatives are shuffled before this, so the answer panel lists them in the new
        // order on every reload.
        LoadQuestionUI();
        LoadAnswerUI();
               
        // Ends coroutines started by this component, such as a pending exit confirmation, so its
        // onReturn is not called for the previous exercise.
        StopAllCoroutines();
    }

    //[-----------------------------------------------------]
    public void AskExitConfirmation(Action<bool> onReturn)
    {
        // onReturn receives true only when the player agrees in the confirmation pop-up.
        StartCoroutine(_AskExitConfirmation(onReturn));
    }

    //[-----------------------------------------------------]
    IEnumerator _AskExitConfirmation( Action<bool> onReturn )
    {
        if( ProjectValues.AllowDebugging )
            Debug.Log(( CN + "Mostrando dialogo para confirmación de salida..." ));
        bool hasResult = false;
        BasePopup.DialogResult result = BasePopup.DialogResult.None;
        // The pop-up is created under the canvas that contains this UI, and its callback stores
        // the answer and raises hasResult for the loop below.
        PopupConfirmation.ShowMessage( GetComponentInParent<Canvas>().gameObject, "¿Seguro que \ndeseas salir?",
                                       delegate( object s, BasePopup.ResultEventArgs e )
                                       {
                                           result = e.Answer;
                                           hasResult = true;
                                       } ); 
        
        // Polls every 0.1 seconds, so onReturn runs up to a tenth of a second after the player
        // answers.
        while( !hasResult ) 
        {
            yield return new WaitForSeconds( 0.1f );
        }

        // Any answer other than Agree, including None, is reported as false.
        if( onReturn != null )
            onReturn( result == BasePopup.DialogResult.Agree );
    }

    //[-----------------------------------------------------]
    IEnumerator RefreshTime() 
    { 
        int exerTime = 0;
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(1.00f);
            exerTime++; 
        }
    }

    //[-----------------------------------------------------]
    void LoadQuestionUI()
    {
        if( ProjectValues.AllowDebugging )
            Debug.Log(( CN + "Cargando pregunta a UI..." ));

        _qstContent = ((GameObject)Instantiate( _refQstGUI_TextImg)).GetComponent<QuestionContent>();

        // Parenting with worldPositionStays false lets the panel take the container's layout
        // rather than keep its world position.
        _qstContent.transform.SetParent(_refQstContainer.transform, false);

        // An empty Graphic gives no sprite; otherwise the image must already be in the importer,
        // which is why callers wait for image loading first.
        var sprite = string.IsNullOrEmpty(Exercise.Graphic) ? null : ImageImporter.StaticInstance.PullImportedImage(Exercise.Graphic);
        _qstContent.SetQuestion(Exercise.Enunciate, sprite);    
    }

    //[-----------------------------------------------------]
    void LoadAnswerUI()
    {
        if( ProjectValues.AllowDebugging )
            Debug.Log(( CN + "Cargando respuestas a UI..." ));

        //---
        int GUIMode = Exercise.GUIMode;

        //---
        GameObject ansGUI;
        // Modes 1, 3 and 5 map to vertical text, single input and horizontal images; any other
        // value, for example 2, falls back to vertical text with a warning.
        switch( GUIMode )
        {
            //--- GUI para respuestas por texto vertical
            case ( 1 ): { ansGUI = _refAnsGUI_Text_Vert; break; } 

            //--- GUI para respuesta por input binario único
            case ( 3 ): { ansGUI = _refAnsGUI_Input_Unique; break; } 

            //--- GUI para respuesta por imagenes horizontales
            case ( 5 ): { ansGUI = _refAnsGUI_Img_Horz; break; } 
            
            //--------------------------------------
            default:
            {
                if( ProjectValues.AllowDebugging )
                    Debug.LogWarning(( CN + "...no se ha definido prefab para el GUI de respuesta deseado!" ));
                ansGUI = _refAnsGUI_Text_Vert;
                break;
            }
        }

        //---
        _ansContent = ((GameObject)Instantiate(ansGUI)).GetComponent<AnswerContent>();
        //---
        _ansContent.ItemClicked += ( x ) =>
        {
            _refBtnCheck.GetComponent<Button>().interactable = true;
        };
        _ansContent.AddAlternatives( Exercise.alternatives, Exercise.GUIMode, false );

        _ansContent.transform.SetParent( _refAnsContainer.transform, false );
    }

    //[-----------------------------------------------------]
    void CheckAnswer()
    {
        // The selection is read from the answer panel found under the container, not from
        // _ansContent.
        AnswerItem selected = _refAnsContainer.GetComponentInChildren<AnswerContent>().SelectedAnswerItem;

        // Without a selection nothing changes and Result stays Incomplete.
        if( selected != null )
        {
            PersistentSFX.PlayNotificationSfx( selected.IsCorrect ? PersistentSFX.SFX.INT_07 : PersistentSFX.SFX.INT_08 );
            selected.SetState( selected.IsCorrect ? AnswerItem.ItemState.Correct : AnswerItem.ItemState.Incorrect );
            _refAnsContainer.GetComponentInChildren<AnswerContent>().SetAllItemsInteractable( false );
            
            // Exactly one Continue button and one message is shown, both following whether the
            // selected item is correct.
            _refBtnCntGreen.SetActive( selected.IsCorrect );
            _refBtnCntRed.SetActive( !selected.IsCorrect );
            
            _refBtnCheck.SetActive( false );

            _refCheckMessages_Correct.SetActive( selected.IsCorrect );
            _refCheckMessages_Incorrect.SetActive( !selected.IsCorrect );

            // Result is read by the Finished subscriber, for example to count correct answers.
            Result = ( selected.IsCorrect ? AppConstants.EnumExerciseStatus.Correct : AppConstants.EnumExerciseStatus.Incorrect );
        }
        else
        {
            if( ProjectValues.AllowDebugging )
                Debug.LogWarning(( CN + "Se ha presionado el boton Revisar sin haber una respuesta seleccionada." ));
        }
    }


    //[-----------------------------------------------------]
    void ContinueNext()
    {
        if( ProjectValues.AllowDebugging )
            Debug.Log(( CN + "Finalizando ejercicio..." ));

        //---
        var register = new Exercise_x_profile_BE()
                       {
                           id_exercise = Exercise.Id,
                           id_profile = SessionValues.CurrentUserInfo.Profile.id,
                           id_assignment = Exercise.IdAssignment,
                           status = Result, created = SessionTracker.StaticInstance.SyncPlusAppTime,
                           timeSpent = Convert.ToInt32( ( SessionTracker.StaticInstance.SyncPlusAppTimeWithTicks - startedTime ).TotalMilliseconds )
                       };

        if( ProjectValues.AllowDebugging )
            Debug.Log(( CN + "Tiempo utilizado: " + register.timeSpent ));

        if( ProjectValues.AllowDebugging )
            Debug.Log(( CN + "...ejercicio finalizado." ));
        // Finished is raised last, after the record is complete.
        OnFinished( register );
    }

    //[-----------------------------------------------------]
    public void CheckButton_OnClick()
    {
        if( ProjectValues.AllowDebugging )
            Debug.Log(( "CheckButton: Click" ));

        CheckAnswer();
    }

    //[-----------------------------------------------------]
    public void ContinueButton_OnClick()
    {
        if( ProjectValues.AllowDebugging )
            Debug.Log(( "ContinueButton: Click" ));
        PersistentSFX.PlayButtonSfx( PersistentSFX.SFX.INT_01 );

        // Both Continue buttons are hidden first, so a second click cannot finish the same
        // exercise twice.
        _refBtnCntRed.SetActive( false );
        _refBtnCntGreen.SetActive( false );
        ContinueNext();
    }
}
//==========================================================================================================================================
