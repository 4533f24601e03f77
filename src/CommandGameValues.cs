/*
 * Static commands that change the shared game values inherited from GameValues during a duel and
 * push the results to the board. Life-point reductions clamp at zero; when a side reaches zero
 * they show the end-game panel and switch to EnumGameState.EndGame. The graveyard checks end the
 * game the same way when the named side's cards are all in the graveyard. Both paths first test
 * for EndGame, so a game already over is not ended again. The damage, magic-point and graveyard
 * commands finish with a console log built from the caller's message and the active scene name.
 */
using UnityEngine;
using DRAVIVIA;

public abstract class CommandGameValues : GameValues
{
    protected CommandGameValues() { }

    public static void ReducePlayerLifePoints(int damage, string debugMessage, GameObject go = null)
    {
        // Zero damage or a finished game leaves life untouched; damage is subtracted as given, so
        // a negative value would raise life.
        if (damage == 0 || AppStateManager.CurrentState == EnumGameState.EndGame)
        {
            return;
        }

        CurrentPlayerLifePoints -= damage;
        if (CurrentPlayerLifePoints <= 0)
        {
            CurrentPlayerLifePoints = 0;
            // The player path passes false to the end panel and the AI path passes true; the life
            // bar below is still updated after the state switch.
            BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(false);
            AppStateManager.GoToState(EnumGameState.EndGame);
        }

        BoardGameObjects.StaticInstance.lifeBarPlayer.SetPoints(CurrentPlayerLifePoints);
        debug(debugMessage, go);
    }

    public static void ReduceAILifePoints(int damage, string debugMessage, GameObject go = null)
    {
        if (damage == 0 || AppStateManager.CurrentState == EnumGameState.EndGame)
        {
            return;
        }

        CurrentAILifePoints -= damage;
        if (CurrentAILifePoints <= 0)
        {
            CurrentAILifePoints = 0;
            BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(true);
            AppStateManager.GoToState(EnumGameState.EndGame);
        }

        BoardGameObjects.StaticInstance.lifeBarAI.SetPoints(CurrentAILifePoints);
        debug(debugMessage, go);
    }

    public static void ReducePlayerMagicPoints(string debugMessage = null, GameObject go = null)
    {
        // Channeling points have no lower bound here and can go below zero. In contest mode the
        // new count is also written, as a string, to the stored game record fetched by name.
        ChannelingPoints--;

        if (ContestMode)
        {
            DaoGame dao = new DaoGame();
            Game_BE item = dao.dbo_Select_ByName("X");
            item.value = string.Empty + ChannelingPoints;
            dao.dbo_Update(item);
        }

        BoardGameObjects.StaticInstance.MagicPointsDisplay.SetPoints(ChannelingPoints);
        debug(debugMessage, go);
    }

    public static void ResetGameLifePoints(string debugMessage = null, GameObject go = null)
    {
        // Only the stored values change, to 20 each; no life bar is touched here.
        CurrentPlayerLifePoints = 20;
        CurrentAILifePoints = 20;
        debug(debugMessage);
    }

    public static void CheckIfAllAICardsAreInGraveyard(string debugMessage, GameObject go = null)
    {
        debug(debugMessage, go);
        if (BoardGameObjects.StaticInstance.AreAllAICardsInGraveyard() && AppStateManager.CurrentState != EnumGameState.EndGame)
        {
            BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(true);
            Debug.Log("AI Cards in Graveyard Count: " + BoardGameObjects.StaticInstance.AICardsInGraveyard);
            AppStateManager.GoToState(EnumGameState.EndGame);
        }
    }

    public static void CheckIfAllPlayerCardsAreInGraveyard(string debugMessage, GameObject go = null)
    {
        debug(debugMessage, go);
        if (BoardGameObjects.StaticInstance.AreAllPlayerCardsInGraveyard() && AppStateManager.CurrentState != EnumGameState.EndGame)
        {
            BoardGameObjects.StaticInstance.EndGamePanelDisplay.Show(false);
            Debug.Log("Player Cards in Graveyard Count: " + BoardGameObjects.StaticInstance.PlayerCardsInGraveyard);
            AppStateManager.GoToState(EnumGameState.EndGame);
        }
    }

    /// <summary>
    /// Logs on every call, with no AllowDebugging check: message "AI deck " in scene "Game" gives
    /// "***Set AI deck Game", plus the object's name when one is passed.
    /// </summary>
    private static void debug(string message, GameObject go = null)
    {
        string text = "***Set " + message + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (go != null)
        {
            text += "___gameObject::: " + go.name;
        }

        Debug.Log(text);
    }
}
