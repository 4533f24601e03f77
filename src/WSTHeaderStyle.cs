/// <summary>
/// Headers a WST request adds; WST tests each flag on its own, so they combine.
/// </summary>
[System.Flags]
public enum WSTHeaderStyle
{
    None = 0,
    XML = 1,
    Contest = 2,
    PUT = 4
}
