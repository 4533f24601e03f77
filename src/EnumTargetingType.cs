/// <summary>
/// Card ability waiting for the player to pick its target. Ninguno is the Spanish spelling of
/// None; both name the same value.
/// </summary>
public enum EnumTargetingType
{
    None = 0,
    FreezeOneCard = 1,
    FreezeTwoCard = 2,
    RallyAlly = 3,
    DealDamage = 4,
    SpreadDamage = 5,
    OneTurnBuff = 6,
    InmunityToAlly = 7,
    Ninguno = None
}
