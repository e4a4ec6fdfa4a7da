/// <summary>
/// None is -1, which keeps an unset choice apart from Male 0 and Female 1.
/// </summary>
public enum Gender
{
    None = -1,
    Male = 0,
    Female = 1,
}
