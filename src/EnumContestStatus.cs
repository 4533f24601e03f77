/// <summary>
/// Contest status codes as the server sends them and Contest_BE stores them (cast from int).
/// A failed status request also reports 0, which reads as NOT_STARTED, so polling for the start
/// just keeps waiting.
/// </summary>
public enum EnumContestStatus
{
    NOT_STARTED = 0,
    STARTED = 1,
    PROCESSING = 2,
    ENDED = 3
}
