/// <summary>
/// States of the card battle, in turn order: the player's four phases, then the AI's.
/// </summary>
public enum EnumGameState
{
    None,
    Start,
    DrawCardPlayer,
    SummonPlayer,
    CombatPlayer,
    EndTurnPlayer,
    DrawCardAI,
    SummonAI,
    CombatAI,
    EndTurnAI,
    EndGame
}
