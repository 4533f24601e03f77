/// <summary>
/// Result of one automatic test step.
/// </summary>
public enum AUTResult
{
    None,
    Correct,
    Incorrect,
    Incomplete,
    Error
}
