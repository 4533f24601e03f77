public enum TimeUnits
{
    MINUTES,
    HOURS
}
