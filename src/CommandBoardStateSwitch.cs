/*
 * Static shortcuts that move the game's state machine into a turn phase for the player or the AI
 * side: draw card, summon, combat or end turn. Each shortcut takes the same two steps. It logs its
 * optional message only when ProjectValues.AllowDebugging is on, then calls
 * AppStateManager.GoToState with its fixed EnumGameState value. The class is abstract with a
 * protected constructor, so it is used only through its static members.
 */
using UnityEngine;

public abstract class CommandBoardStateSwitch
{
    protected CommandBoardStateSwitch() { }

    /// <summary>
    /// The default empty message means nothing is logged even with debugging allowed; the state
    /// change happens either way.
    /// </summary>
    public static void GoStateDrawCardPlayer(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.DrawCardPlayer);
    }

    public static void GoStateDrawCardAI(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.DrawCardAI);
    }

    public static void GoStateSummonCardPlayer(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.SummonPlayer);
    }

    public static void GoStateSummonAI(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.SummonAI);
    }

    public static void GoStateCombatPlayer(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.CombatPlayer);
    }

    public static void GoStateCombatAI(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.CombatAI);
    }

    public static void GoStateEndTurnPlayer(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.EndTurnPlayer);
    }

    public static void GoStateEndTurnAI(string debugMessage = "")
    {
        if (ProjectValues.AllowDebugging)
        {
            checkDispatcher(debugMessage);
        }
        AppStateManager.GoToState(EnumGameState.EndTurnAI);
    }

    /// <summary>
    /// An empty message is not logged, so callers that pass nothing add no blank lines to the Unity
    /// console.
    /// </summary>
    private static void checkDispatcher(string message)
    {
        if (message == string.Empty)
        {
            return;
        }

        Debug.Log(message);
    }
}
