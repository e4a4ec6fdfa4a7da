/*
 * Mirrors the project's layer numbers in code. NavMeshLayers covers navigation areas and
 * PhysicLayers covers physics layers, and in both enums -1 stands for all or none.
 */
using UnityEngine;

public static class Layers
{
    public enum NavMeshLayers
    {
        All = -1,
        Walkable =0,
        NotWalkable=1,
        Jump = 2,
        Boating = 3,
        
    }

    public enum PhysicLayers
    {
        Null = -1,
        Default = 0,
        Water = 4,
        GlobalMap = 28,
        Interactable = 29, 
        Player = 30,
        /// <summary>
        /// Also Global MAP HocerCraft
        /// </summary>
        Ground = 31
    }
}
