public enum EnumTurns
{
    AI,
    Player
}
