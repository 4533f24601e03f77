/// <summary>
/// Screen proportions the layouts are made for. 5:4 and 3:2 are detected but played as 4:3
/// (AspectRatioValueInit).
/// </summary>
public enum EnumAspectRatios
{
    _4_3,
    _5_4,
    _3_2,
    _16_10,
    _5_3,
    _16_9,
    _128_75
}
