/*
 * Hides _root while any non-trigger collider on the chosen layer overlaps a box, checking at most
 * once per second. It draws that box as a translucent gizmo, green when clear and red when
 * blocked.
 */
using static Layers;
using UnityEngine;

[ExecuteInEditMode]
public class CheckCollider : MonoBehaviour
{
     [SerializeField] private GameObject _root = null;
     [SerializeField] private Vector3 _bounds;
     [SerializeField] private Vector3 _offset = Vector3.zero;
     [SerializeField] public PhysicLayers PhysicLayers = PhysicLayers.Ground;
     public int DefaultValue = 0;

     public int Count = 0;

     private readonly WaitForSeconds _second = new WaitForSeconds(1);
     private const float WAIT = 1;

     private float _lastframe = 0;

     private Collider[] _colliders = new Collider[3];

     public void Update()
     {
          if (!_root) return;

          // With WAIT at 1, a check at 10.2 s blocks the next one until 11.2 s.
          if (Time.time < _lastframe + WAIT) return;

          _lastframe = Time.time;

          // The box is anchored at a corner. With _bounds (2,2,2), zero offset and the position at
          // the origin, the center is (1,1,1) and the half extents are (1,1,1), so the box spans 0
          // to 2. Count is capped at the buffer size of 3, which is enough because only zero
          // versus non-zero matters. The mask covers only the single layer PhysicLayers.
          Count = Physics.OverlapBoxNonAlloc(transform.position + _bounds/2 + _offset, _bounds / 2, _colliders, Quaternion.identity,1 << (int)PhysicLayers,QueryTriggerInteraction.Ignore);
          _root.SetActive(Count == 0 );
     }

     private void OnDrawGizmos()
     {
          if (_root)
          {
               if (Count == 0)
               {
                    // Subtracting 0.8 of black lowers only the alpha, leaving it at 0.2.
                    Gizmos.color = Color.green - Color.black * 0.8f;
               }
               else
               {
                    Gizmos.color = Color.red - Color.black * 0.8f;
               }

               Gizmos.DrawCube(transform.position + _bounds / 2 + _offset, _bounds);
          }          
     }
}
