/// <summary>
/// Phase announced by the board's phase label (BoardPhaseLabelDisplay).
/// </summary>
public enum EnumBoardPhase
{
    Channeling,
    PlayerDraw,
    PlayerSummon,
    PlayerCombat,
    PlayerEndTurn,
    AIDraw,
    AISummon,
    AICombat,
    AIEndTurn
}
