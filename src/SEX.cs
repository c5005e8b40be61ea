/// <summary>
/// Two values; SEX_MALE is 0 and SEX_FAMALE is 1.
/// </summary>
public enum SEX
{
    SEX_MALE,
    SEX_FAMALE,
}
