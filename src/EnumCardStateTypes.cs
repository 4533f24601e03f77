public enum EnumCardStateTypes
{
    Frozen,
    Buff
}
