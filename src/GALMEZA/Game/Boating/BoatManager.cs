/*
 * Tracks the current boat by listening to BoatController.OnSetActive. Activation stores the boat
 * if none is held and points the _PointerRoot follower at it. Deactivation clears the reference
 * only when the stored boat reports itself inactive.
 */
using UnityEngine;

using GALMEZA.Game.Interact;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.Boating
{
    public class BoatManager : SingletonMonoBehaviour<BoatManager>
    {
        public BoatController boatController;
        public FollowTarget _PointerRoot;

        public override void Awake()
        {
            base.Awake();

            if (_PointerRoot) _PointerRoot.gameObject.SetActive(true);
            // With boatController still null, the null sender matches in the else branch, so the
            // reference simply stays null.
            SetActive(null, false);
        }

        private void OnEnable()
        {
            BoatController.OnSetActive += SetActive;
        }

        private void OnDisable()
        {
            BoatController.OnSetActive -= SetActive;
        }

        public void SetActive(BoatController bc, bool state)
        {
            if (state)
            {
                // An existing boat is kept; a second boat's activation only retargets the pointer.
                if (boatController == null) boatController = bc;
                if (_PointerRoot)
                {
                    _PointerRoot.gameObject.SetActive(true);
                    _PointerRoot.TargetTransform = bc.transform;
                }
            }
            else
            {
                if (bc == boatController) boatController = null;
            }
        }

    }
}
