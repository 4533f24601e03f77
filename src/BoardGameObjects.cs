/*
 * Acts as the board's registry of scene objects and tuning values. Awake publishes it through
 * StaticInstance so other components can reach displays, popups and life bars without their own
 * references. It also holds graveyard counts and derives the all-in-graveyard checks, the reward
 * and the card speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardGameObjects : MonoBehaviour
{

	public BoardPhaseLabelDisplay PhaseDisplay;
	public CardInfoDisplay InfoDisplay;
	public AIInit AI;
	public LifeBarDisplay lifeBarPlayer;
	public LifeBarDisplay lifeBarAI;
	public MagicPointsDisplay MagicPointsDisplay;
	public AvatarTargetableDisplayAndDamage PlayerTarget;
	public AvatarTargetableDisplayAndDamage AITarget;
	public EndGamePanelDisplay EndGamePanelDisplay;
    public TutorialGuideDisplay tutorialGuideDisplay;

    public GameObject confirmationPopup;
    public Text messagePopup;
    public RectTransform BoardBackground;

	public int AICardsInGraveyard;
	public int PlayerCardsInGraveyard;

    public int baseReward;
    public int firstTimeMultiplier;

    public float CardMovementSpeedFactor;
    /// <summary>
    /// The speed scales with screen width; for example, width 1000 and factor 2 give 1000*0.431*2 =
    /// 862.
    /// </summary>
    public float CardMovementSpeed {
        get { return Screen.width * 0.431f * CardMovementSpeedFactor; }
    }
    //instance
    public static BoardGameObjects StaticInstance;

	void Awake ()
	{
		StaticInstance = this;
	}

    void Start()
    {
        if (ProjectValues.AllowDebugging) {
            Debug.Log("BoardGameObjects - Screensize >>> W:" + Screen.width + " - H:" + Screen.height + " - DPI:" + Screen.dpi);
            Debug.Log("BoardGameObjects - BoardSize >>> W:" + BoardBackground.sizeDelta.x + " - H: " + BoardBackground.sizeDelta.y);
            Debug.Log("CardMovementSpeed: " + CardMovementSpeed);
        }
    }

	/// <summary>
	/// This is true only when the count is exactly ten.
	/// </summary>
	public bool AreAllAICardsInGraveyard ()
	{
		return AICardsInGraveyard == 10;
	}

	public bool AreAllPlayerCardsInGraveyard ()
	{
		return PlayerCardsInGraveyard == 10;
	}

    /// <summary>
    /// The multiplier applies only when cantDefeats is exactly 1; for example, base 100 and
    /// multiplier 3 give 300 for the first defeat and 100 otherwise.
    /// </summary>
    public int CalculateReward(int cantDefeats) {
        return cantDefeats == 1 ? baseReward*firstTimeMultiplier : baseReward;       
    }

    public void InmediatePlayerWin()
    {
        BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(true); 
    }

    public void InmediatePlayerLose()
    {
        BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(false);
    }
    

}
