using DRAVIVIA;

using UnityEngine;
using UnityEngine.SceneManagement;

public class ContestBoard_ValuesSetup : MonoBehaviour
{

    [SerializeField]
    private Contest_UI_RemainingPMs _refRemainingPMs;

    [SerializeField]
    private ContestController _refContestController;

    [SerializeField]
    private Canvas _refCanvas;

    private int _currentPoints;
	void Awake ()
	{
        // Locks landscape and stops autorotation to portrait for the battle board.
        Screen.orientation = ScreenOrientation.Landscape;
        Screen.autorotateToPortrait = false;

        _currentPoints = SessionValues.ContestValues.CurrentContestInfo.AccumulatedMagicPoints;
        // The enemy to fight is the one after the last defeated, relying on consecutive enum
        // values.
        CommandInitGameValues.SetCurrentEnemy((GameConstants.EnumEnemies)SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated + 1);
        CommandInitGameValues.SetChannelingPoints(_currentPoints, "Colocando puntos desde concurso.");

        //Add attempt to Battle
        int _attempts = PlayerPrefs.GetInt(SessionValues.ContestValues.CurrentContestInfo.ContestProfile.id_contest + "_attempts_" + GameValues.CurrentEnemy.ToString(), 0);
        _attempts++;
        PlayerPrefs.SetInt(SessionValues.ContestValues.CurrentContestInfo.ContestProfile.id_contest + "_attempts_" + GameValues.CurrentEnemy.ToString(), _attempts);
        PlayerPrefs.Save();
	}

	void Start ()
	{
	    SetContestTimer();
	    _refRemainingPMs.RefreshUI(GameValues.ChannelingPoints);
	}
    void Update()
    {
        // Polls every frame and redraws only when the points change.
        if (GameValues.ChannelingPoints != _currentPoints)
        {
            _currentPoints = GameValues.ChannelingPoints;
            _refRemainingPMs.RefreshUI(GameValues.ChannelingPoints);
        }
    }
    /// <summary>
    /// Setup the Contest UI timer
    /// </summary>
    public void SetContestTimer()
    {
        if (_refContestController == null) 
        { 
            Debug.LogError("No existe referencia a la cuenta regresiva del Concurso");
            return;
        }
        _refContestController.SetupContestData(SessionValues.ContestValues.CurrentContestInfo.ContestProfile.end_date,true);
	    // The handler is added after the setup call, so it only catches timer endings that come
	    // later.
	    _refContestController.TimerEnded += OnContestEnd;
    }
    /// <summary>
    /// Called when the Contest UI has finished
    /// </summary>
    private void OnContestEnd()
    {
        StartCoroutine(ComSessionValues.ComContestValues.EndCurrentContestByTimeEnded(()=>ComSceneSwitch.GoContestScene()));
    }

    public void ChangeToNextScene(bool playerWins)
    {
        //Si el jugador gané vaa a la pantalla de agregar o editar el deck
        if (playerWins)
        {
            // A win goes to assignment only when the adventure is complete; every other case
            // returns to deck editing.
            if (SessionValues.ContestValues.CurrentContestInfo.IsAdventureComplete)
                ComSceneSwitch.GoContestAssignmentScene();
            else // no ha elegido todas, ir a la seleccion de cartas
                ComSceneSwitch.GoContestEditDeckScene();
        }
        else //Si el jugador perdió ir a la pantalla de seleccion de cartas
        {
            ComSceneSwitch.GoContestEditDeckScene();
        }
    }
}
