/*
 * Gives hit feedback on a damageable world object, chosen by its ObjectType. ApplyEffector sinks a
 * Rock along its own up axis by an amount set by a 0-to-1 value, and both SpawnParticles overloads
 * place a pooled particle prefab at a contact point. Each spawned effect goes straight back to the
 * SmartPool singleton's Despawn with 5 as its second argument.
 */
using GALMEZA.Game.Enums;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class BaseEffector : MonoBehaviour, IEffector
{
    public GameObject animalParticle;
    public GameObject stoneParticle;
    public GameObject treeParticle;
    public DamageType ObjectType = DamageType.Tree;
    private Vector3 _startPosition;
    /// <summary>
    /// Greatest sink depth, reached when percents is 0.
    /// </summary>
    private readonly float _maxHigh = 0.5f;

    public void ApplyEffector(float percents)
    {
        switch (ObjectType)
        {
            case DamageType.Rock:

                // Vector3.zero means the rest position has not been captured yet, so the first
                // Rock call records where the object sits before any offset.
                if (_startPosition == Vector3.zero)
                {
                    _startPosition = transform.position;
                }

                // The object ends up (_maxHigh - _maxHigh*percents) below its start: percents 1
                // leaves it in place, 0.4 lowers it by 0.3 and 0 by 0.5. Each call works from
                // _startPosition, so offsets never add up.
                var targetOffset = _maxHigh*percents;

                transform.position = _startPosition - transform.up*(_maxHigh - targetOffset);

                break;
            case DamageType.Tree:
                break;
            
            case DamageType.Null:
            case DamageType.Animal:
                
            default:
                break;
        }
    }

    /// <summary>
    /// A prefab is spawned only if it is assigned. The rotation points the effect's forward axis at
    /// world up and uses the surface normal as the up hint.
    /// </summary>
    public void SpawnParticles(RaycastHit hit)
    {
        switch (ObjectType)
        {
            case DamageType.Tree:
                if (treeParticle != null)
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(treeParticle, hit.point, Quaternion.LookRotation(Vector3.up, hit.normal)), 5);
                break;
            case DamageType.Rock:

                if (stoneParticle != null)
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(stoneParticle, hit.point, Quaternion.LookRotation(Vector3.up, hit.normal)), 5);
                break;

            case DamageType.Animal:

                if (animalParticle != null)
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(animalParticle, hit.point, Quaternion.LookRotation(Vector3.up, hit.normal)), 5);
                break;
        }

    }

    /// <summary>
    /// Does the same as the RaycastHit overload, for callers that have only a point and a normal.
    /// </summary>
    public void SpawnParticles(Vector3 point, Vector3 normal)
    {
        switch (ObjectType)
        {
            case DamageType.Tree:
                if (treeParticle != null)
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(treeParticle, point, Quaternion.LookRotation(Vector3.up, normal)), 5);
                break;
            case DamageType.Rock:

                if (stoneParticle != null)
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(stoneParticle, point, Quaternion.LookRotation(Vector3.up, normal)), 5);

                break;

            case DamageType.Animal:

                if (animalParticle != null)
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(animalParticle, point, Quaternion.LookRotation(Vector3.up, normal)), 5);

                break;
        }

    }
}
