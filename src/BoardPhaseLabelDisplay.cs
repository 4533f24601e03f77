/*
 * Shows the banner for a board phase and reports when it ends. SetPhaseLabel stores the optional
 * callback and activates the object with that phase's sprite. stopAnimation deactivates it, plays
 * the combat sound during either combat state and then runs the stored callback.
 */
using UnityEngine;

public class BoardPhaseLabelDisplay : MonoBehaviour{
    [SerializeField]
    private Sprite _labelChanneling;
    [SerializeField]
    private Sprite _labelDrawPlayer;
    [SerializeField]
    private Sprite _labelSummonPlayer;
    [SerializeField]
    private Sprite _labelCombatPlayer;
    [SerializeField]
    private Sprite _labelEndTurnPlayer;
    [SerializeField]
    private Sprite _labelDrawAI;
    [SerializeField]
    private Sprite _labelSummonAI;
    [SerializeField]
    private Sprite _labelCombatAI;
    [SerializeField]
    private Sprite _labelEndTurnAI;

    [SerializeField]
    private UnityEngine.UI.Image imgComponent;  

    [SerializeField]
    private Animator animComponent;

    /// <summary>
    /// Only the latest callback is kept, so a second SetPhaseLabel before stopAnimation replaces
    /// the first, which is then never called.
    /// </summary>
    private Callback endAnimationCallback;

    [SerializeField]
    private AudioSource _combatAudio;

	public void SetPhaseLabel(EnumBoardPhase phase, Callback callback = null) {
        endAnimationCallback = callback;
        playAnimation(phase);
    }

    private void playAnimation(EnumBoardPhase phase) {
        imgComponent.sprite = currentPhaseSprite(phase);
        // This class never calls stopAnimation itself, so the banner stays up until something else
        // does.
        this.gameObject.SetActive(true);
    }

    public void stopAnimation() {
        this.gameObject.SetActive(false);
        // The sound depends on AppStateManager's state when the banner ends, not on the phase that
        // was shown.
        if (AppStateManager.CurrentState == EnumGameState.CombatAI || AppStateManager.CurrentState == EnumGameState.CombatPlayer) {
            _combatAudio.Play();
        }
        if (endAnimationCallback != null)
            endAnimationCallback.doCallback(string.Empty);
    }


    /// <summary>
    /// Maps each of the nine phases to its inspector sprite, and any other value falls through to a
    /// new empty Sprite.
    /// </summary>
    private Sprite currentPhaseSprite(EnumBoardPhase phase) {
        switch (phase) {
            case EnumBoardPhase.Channeling:
                return this._labelChanneling;
            case EnumBoardPhase.PlayerDraw:
                return this._labelDrawPlayer;
            case EnumBoardPhase.PlayerSummon:
                return this._labelSummonPlayer;
            case EnumBoardPhase.PlayerCombat:
                return this._labelCombatPlayer;
            case EnumBoardPhase.PlayerEndTurn:
                return this._labelEndTurnPlayer;
            case EnumBoardPhase.AIDraw:
                return this._labelDrawAI;
            case EnumBoardPhase.AISummon:
                return this._labelSummonAI;
            case EnumBoardPhase.AICombat:
                return this._labelCombatAI;
            case EnumBoardPhase.AIEndTurn:
                return this._labelEndTurnAI;
        }

        return new Sprite();
    }
}
