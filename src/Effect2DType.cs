/*
 * Values follow declaration order, so MoveIcon is 0 and PickupProgress is 1.
 */
using UnityEngine;

/// <summary>
/// Тип визуального эффекта
/// </summary>
public enum Effect2DType
{
    MoveIcon,
    PickupProgress
}
