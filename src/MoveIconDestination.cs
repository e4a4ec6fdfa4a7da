/// <summary>
/// Куда лететь иконке при подборе лута
/// </summary>
public enum MoveIconDestination
{
    /// <summary>
    /// Bag is the only target and, being 0, also the default value.
    /// </summary>
    Bag
}
