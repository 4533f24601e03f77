/// <summary>
/// Look of the exercise's continue button: check the answer, then continue after an incorrect or
/// a correct one.
/// </summary>
public enum EnumExerciseResultButton
{
    CHECK,
    INCORRECT,
    CORRECT
}
