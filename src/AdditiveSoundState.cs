/// <summary>
/// Флаги дополнительных звуков
/// </summary>
public enum AdditiveSoundState
{
    /// <summary>
    /// Wind is 0 and Seaguls is 1; adding a member above either renumbers it.
    /// </summary>
    Wind,
    Seaguls
}
