using UnityEngine;

/// <summary>
/// Базовый интерфейс для аргументов короутины визуального эффекта
/// </summary>
public interface IEffect2DArgs
{
    /// <summary>
    /// Игровое имя короутины визуального эффекта
    /// </summary>
    string Name { get; }
}
