/*
 * Sets up a new match when the state is entered. In end-game mode it jumps straight to the
 * end-game state and grants the player an immediate win. Otherwise it resets the turn counter,
 * draw flags, targeting, graveyard counts and life points, and picks who moves first. It then
 * hands control to that side's draw state, or to the tutorial guide when the player starts a
 * tutorial.
 */
using UnityEngine;

public class StateStart : State {
	
	public StateStart() { }
	public override void OnEnter(){

        // The state switch happens before the immediate win is applied, and the return skips every
        // reset below.
        if(GameValues.EndGameMode == true){
            //by pass first turn
            AppStateManager.GoToState(EnumGameState.EndGame);
            BoardGameObjects.StaticInstance.InmediatePlayerWin();
            return;
        }

		if(ProjectValues.AllowDebugging == true){
			Debug.Log("***StateStart");
		}

        GameValues.CurrentTurnNumber = 0;

        GameValues.CurrentTurn = RandomTurn();        
        GameValues.HasBeenDraw = false;
        GameValues.TotalCardsDrawInCurrentTurn = 0;
        GameValues.ClearTargeting();

        BoardGameObjects.StaticInstance.AICardsInGraveyard = 0;
        BoardGameObjects.StaticInstance.PlayerCardsInGraveyard = 0;

        if(ProjectValues.AllowDebugging == true){
        Debug.Log("Setting Player/AI Graveyard Card Count ::: "+BoardGameObjects.StaticInstance.AICardsInGraveyard+"/"+
            BoardGameObjects.StaticInstance.PlayerCardsInGraveyard);
        }

        // The guide flag is copied from the tutorial flag each time a match starts. Later states
        // read this copy rather than IsPlayingTutorial.
        GameValues.TutorialGuideActivated = GameValues.IsPlayingTutorial;

        CommandGameValues.ResetGameLifePoints();

		// When the guide is active on the player's opening turn, no draw state is entered here,
		// and the guide display takes over.
		if(GameValues.CurrentTurn == EnumTurns.Player){
            
            //TUTORIAL
            if(GameValues.TutorialGuideActivated){
                BoardGameObjects.StaticInstance.tutorialGuideDisplay.DisplayFirstGroup();
            }else{
                CommandBoardStateSwitch.GoStateDrawCardPlayer();
            }
		}else{
            CommandBoardStateSwitch.GoStateDrawCardAI();
		}
	}

    /// <summary>
    /// Tutorial games always start with the player. Otherwise Unity's Random.value decides: for
    /// example, 0.42 gives Player, and 0.5 or more gives AI.
    /// </summary>
    private EnumTurns RandomTurn(){

        if(ProjectValues.AllowDebugging == true){
            Debug.Log("******** GameValues.IsPlayingTutorial y comienza el player " + GameValues.IsPlayingTutorial );
        }

        if(GameValues.IsPlayingTutorial == true){
                return EnumTurns.Player;
        }else{

            float randomvalue = UnityEngine.Random.value;

            if(ProjectValues.AllowDebugging == true){
                Debug.Log("valor Random para determinar quien empieza " + randomvalue );
            }
            
            if(randomvalue < .5f){
                return EnumTurns.Player;
            }else{
                return EnumTurns.AI;
            }
        }
    }
	
	public override void Update(){}
	public override void OnExit(){}
}
