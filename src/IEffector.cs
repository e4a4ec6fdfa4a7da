/// <summary>
/// Contract for anything driven by a single float value passed in as percents.
/// </summary>
public interface IEffector
{
    void ApplyEffector(float percents);
}
