/// <summary>
/// Gender of a profile, read from its stored "M"/"F" text (Profile_BE.Gender); anything else is
/// Null. MALE and FEMALE are other spellings of Male and Female, not further values.
/// </summary>
public enum EnumProfileGender
{
    Male = 0,
    Female = 1,
    Null = 2,
    MALE = Male,
    FEMALE = Female
}
