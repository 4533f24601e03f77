using UnityEngine;

/// <summary>
/// Player summon phase: ends the game, switches to battle, or shows the summon label and waits for
/// the player.
/// </summary>
public class StateSummonPlayer : State {
	
	public StateSummonPlayer() { }
	
	public override void OnEnter(){
        
        if(ProjectValues.AllowDebugging == true){		
            Debug.Log("***StateSummonPlayer");
        }
        
        // With no cards in hand or on the field the player loses; Show(false) is the losing side's
        // panel, the AI path passes true.
        if(BoardCardPositionLibrary.StaticInstance.NCardsInHand(EnumTurns.Player) == 0 && BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.Player) == 0 && AppStateManager.CurrentState != EnumGameState.EndGame){
            //End the Game for the Player
            BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(false);
            AppStateManager.GoToState(EnumGameState.EndGame);
            return;
        }
        //significa que el player puede invocar tambien cartas, para que no se tenga que pelear automaticamente
        if(BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.Player) == 5){
            PhaseControlDisplayAndListener.StaticInstance.SetBattlePhasePlayer();
            return;
        }

		//if the player has no cards in his hand then do combat
        if (BoardCardPositionLibrary.StaticInstance.NCardsInHand (EnumTurns.Player) == 0) {
            PhaseControlDisplayAndListener.StaticInstance.SetBattlePhasePlayer();            
			return;
		}

        //create a callback which should be sent to the state after the animation completes
        Callback callback = new Callback(AppStateManager.CurrentState, Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback);
        PhaseControlDisplayAndListener.StaticInstance.SetSummonPhasePlayer();
        // The summon itself comes from player input; the callback only drives the tutorial guide.
        BoardGameObjects.StaticInstance.PhaseDisplay.SetPhaseLabel(EnumBoardPhase.PlayerSummon, callback);
	}
	
	public override void OnCallback (EnumGameState gameState, Callback.EnumStateCallbackFunctions callbackNameEnum, string[] args=null){
        if(ProjectValues.AllowDebugging == true){
            Debug.Log("***CALLBACK StateSummonPlayer");
        }
        switch(callbackNameEnum){
            case Callback.EnumStateCallbackFunctions.PhaseLabelAnimationCallback:
                    if(GameValues.TutorialGuideActivated){
                        BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplayThirdGroup();
                    }
                break;
            case Callback.EnumStateCallbackFunctions.FadeCallback:
            break;        
        }
    }
}
