/// <summary>
/// Headers a WST request adds; WST tests each flag on its own, so they combine.
/// PUT holds the Contest bit: its only callers are the contest result uploads (ContestSync.SendPackageResult and
/// SendEnemyResult), and whose results they are comes only from the profile token that the Contest header
/// (Authorization: Bearer) carries, as on every other contest request.
/// </summary>
[System.Flags]
public enum WSTHeaderStyle
{
    None = 0,
    XML = 1,
    Contest = 2,
    PUT = Contest | 4
}
