/// <summary>
/// Тип оффсета визуального эффекта
/// </summary>
public enum OffsetType
{
    /// <summary>
    /// Global is 0, so a default-initialized offset type holds Global.
    /// </summary>
    Global,
    Local,
    TargetLocal
}
