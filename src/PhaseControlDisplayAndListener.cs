/*
 * Highlights the active turn phase and gates the player's battle and end-turn buttons. Each Set
 * method resets all four labels to inactive colours, then colours one label for the AI or the
 * player. Only the player battle and end-turn setters arm canBattle and canEndTurn. The two
 * listeners check shared GameValues and the app state before switching board state, and they
 * disarm both flags, so a second click does nothing until a setter arms them again. Other classes
 * reach the latest instance through StaticInstance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhaseControlDisplayAndListener : MonoBehaviour {

    public bool canBattle;
    public bool canEndTurn;

    [SerializeField] private Color colLabelPlayer;
    [SerializeField] private Color colLabelAI;
    [SerializeField] private Color colLabelInactive;
    [SerializeField] private Color colTextBlack;
    [SerializeField] private Color colTextWhite;

    [SerializeField] private Image imgDraw;
    [SerializeField] private Image imgSummon;
    [SerializeField] private Image imgBattle;
    [SerializeField] private Image imgEndTurn;

    [SerializeField] private Text txtDraw;
    [SerializeField] private Text txtSummon;
    [SerializeField] private Text txtBattle;
    [SerializeField] private Text txtEndTurn;

    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is kept.
    /// </summary>
    public static PhaseControlDisplayAndListener StaticInstance;

    private void Awake()
    {
        StaticInstance = this;
    }
    private void Start()
    {

    }
    /// <summary>
    /// Hides the draw, summon and battle image objects but leaves the end-turn image object as it
    /// is.
    /// </summary>
    private void resetLabels()
    {
        this.imgDraw.color = this.imgSummon.color = this.imgBattle.color = this.imgEndTurn.color = this.colLabelInactive;
        this.txtDraw.color = this.txtSummon.color = this.txtBattle.color = this.txtEndTurn.color = this.colTextBlack;
        this.imgDraw.gameObject.SetActive(false);
        this.imgSummon.gameObject.SetActive(false);
        this.imgBattle.gameObject.SetActive(false);
    }

    public void SetDrawPhaseAI()
    {
        this.resetLabels();
        this.imgDraw.color = this.colLabelAI;
        this.txtDraw.color = this.colTextWhite;
        this.imgDraw.gameObject.SetActive(true);
    }
    public void SetSummonPhaseAI()
    {
        this.resetLabels();
        this.imgSummon.color = this.colLabelAI;
        this.txtSummon.color = this.colTextWhite;
        this.imgSummon.gameObject.SetActive(true);
    }
    public void SetBattlePhaseAI()
    {
        this.resetLabels();
        this.imgBattle.color = this.colLabelAI;
        this.txtBattle.color = this.colTextWhite;
        this.imgBattle.gameObject.SetActive(true);
    }
    public void SetEndTurnPhaseAI()
    {
        this.resetLabels();
        this.imgEndTurn.color = this.colLabelAI;
        this.txtEndTurn.color = this.colTextWhite;
        this.imgBattle.gameObject.SetActive(true);
    }
    public void SetDrawPhasePlayer()
    {
        this.resetLabels();
        this.imgDraw.color = this.colLabelPlayer;
        this.txtDraw.color = this.colTextWhite;
        this.imgDraw.gameObject.SetActive(true);
    }
    public void SetSummonPhasePlayer()
    {
        this.resetLabels();
        this.imgSummon.color = this.colLabelPlayer;
        this.txtSummon.color = this.colTextWhite;
        this.imgSummon.gameObject.SetActive(true);
    }

    public void SetBattlePhasePlayerSpecialForTutorial()
    {
        this.resetLabels();
        this.imgBattle.color = this.colLabelPlayer;
        this.txtBattle.color = this.colTextWhite;
        this.imgBattle.gameObject.SetActive(true);
        this.canBattle = true;
    }

    /// <summary>
    /// Lights both the battle and end-turn labels and arms both actions, so the player may fight or
    /// end the turn; the tutorial variant arms only battle.
    /// </summary>
    public void SetBattlePhasePlayer() { 
        this.resetLabels();
        this.imgBattle.color = this.imgEndTurn.color = this.colLabelPlayer;
        this.txtBattle.color = this.txtEndTurn.color = this.colTextWhite;
        this.imgBattle.gameObject.SetActive(true);
        this.canBattle = true;
        this.canEndTurn = true;
    }

    public void SetEndTurnPhasePlayer()
    {
        this.resetLabels();
        this.imgEndTurn.color = this.colLabelPlayer;
        this.txtEndTurn.color = this.colTextWhite;
        this.imgBattle.gameObject.SetActive(true);
        this.canEndTurn = true;
    }

    /// <summary>
    /// Combat starts only when no targeting is in progress, it is the player's turn, the state is
    /// SummonPlayer and battle is armed. Both flags are cleared before the switch, so the end-turn
    /// button cannot also fire.
    /// </summary>
    public void ListenerCombat()
    {
        if (GameValues.CurrentTargetingType != EnumTargetingType.None)
        {
            return;
        }
        if (GameValues.CurrentTurn == EnumTurns.AI)
        {
            return;
        }
        if (AppStateManager.CurrentState != EnumGameState.SummonPlayer)
        {
            return;
        }
        if (! this.canBattle)
        {
            return;
        }
        this.canBattle = false;
        this.canEndTurn = false;
        CommandBoardStateSwitch.GoStateCombatPlayer("*** Listener de PhaselabelDisplayAndListener");
    }
    /// <summary>
    /// Uses the same checks as combat except the state check, so the turn can end in any state once
    /// canEndTurn is armed. The button sound plays only when the switch goes ahead.
    /// </summary>
    public void ListenerEndTurn()
    {
        if (GameValues.CurrentTargetingType != EnumTargetingType.None)
        {
            return;
        }
        if (GameValues.CurrentTurn == EnumTurns.AI)
        {
            return;
        }
        if (! this.canEndTurn)
        {
            return;
        }
        this.canEndTurn = false;
        this.canBattle = false;
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_01);
        CommandBoardStateSwitch.GoStateEndTurnPlayer("*** Listener de PhaselabelDisplayAndListener");
    }

}
