// The travel started from the global map's info panel,
// carrying the player's boat over frames to the chosen island and announcing the arrival.
using System;
using GALMEZA.Game.Interact;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class PathManager : SingletonMonoBehaviour<PathManager>
    {
        public static event Action<IslandInfo.IslandData> OnTravelFinished;

        public float Speed = 20f;
        public float DriftSpeed = 5f;

        private BoatController _boat;
        private IslandInfo _island;
        private Vector3 _position;
        private Vector3 _target;
        private float _speed;

        /// <summary>
        /// The target keeps from's height, so travel stays level; passive travel uses DriftSpeed.
        /// </summary>
        public void Initialize(Vector3 from, Vector3 to, bool passive, IslandInfo island)
        {
            _boat = SingletonMonoBehaviour<BoatManager>.Instance.boatController;
            _island = island;
            _position = from;
            _target = new Vector3(to.x, from.y, to.z);
            _speed = passive ? DriftSpeed : Speed;
        }

        private void Update()
        {
            if (_island == null)
            {
                return;
            }

            // The boat is shifted by this frame's step, not placed on the path, so its offset from
            // the path stays; at Speed 20 and 0.02 s frames a step is 0.4 units.
            Vector3 next = Vector3.MoveTowards(_position, _target, _speed * Time.deltaTime);
            _boat.NavMeshMovePosition(_boat.transform.position + (next - _position));
            _position = next;

            // MoveTowards returns the target exactly once it is within one step, so this ends the
            // travel.
            if (_position == _target)
            {
                IslandInfo island = _island;
                // Cleared first so the arrival is announced once; only the island's first data
                // entry is sent.
                _island = null;

                if (OnTravelFinished != null)
                {
                    OnTravelFinished(island.IslandDatas[0]);
                }
            }
        }
    }
}
