/// <summary>
/// Reward chest for a finished assignment, lowest first. LOW, MED and HIGH are other names for
/// Bronze, Silver and Gold, not further values.
/// </summary>
public enum EnumRewardLevel
{
    Bronze = 0,
    Silver = 1,
    Gold = 2,
    LOW = Bronze,
    MED = Silver,
    HIGH = Gold
}
