/*
 * Gives a scene object a persistent integer id and the name of its scene, which RespawnModule
 * combines into save keys. The id comes from Unity's instance id and is assigned lazily by
 * HandlerId, by the editor context menu, or by InitializeHandler. Objects whose scene has no name
 * are left with their current values.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.SaveLoadModule
{
    [DisallowMultipleComponent]
    public class InstanceSave : MonoBehaviour, IInstanceSave
    {
        #region Fields

        [SerializeField] public int _handlerId;
        [SerializeField] private string _scene ;

        #endregion Fields

        #region Properties

        public int HandlerId
        {
            get
            {
                // When the object is brought to the scene as a prefab, the handler id is zero;
                if (_handlerId == 0)
                {
                    InitializeHandler();
                }

                return _handlerId;
            }
            set => _handlerId = value;
        }

        public string Scene
        {
            get => _scene;
            set => _scene = value;
        }

        #endregion Properties

        #region API

        [ContextMenu("Initialize In Editor")]
        public virtual void InitializeEditor()
        {
            if (string.IsNullOrEmpty(gameObject.scene.name))
            {
                return;
            }

            _handlerId = gameObject.GetInstanceID();
            _scene = gameObject.scene.name;
        }

        /// <summary>
        /// Keeps an existing non-zero id and only fills in a missing one. If extraPredicate returns
        /// true for the id, the id is bumped by one a single time, and the new value is not checked
        /// again.
        /// </summary>
        public virtual void InitializeHandler(Predicate<int> extraPredicate = null)
        {
            if (string.IsNullOrEmpty(gameObject.scene.name))
            {
                return;
            }

            if (_handlerId == 0)
            {
                _handlerId = gameObject.GetInstanceID();
            }

            _scene = gameObject.scene.name;
            if (extraPredicate != null && extraPredicate(_handlerId))
            {
                _handlerId += 1;
            }
        }

        [ContextMenu("Drop Handler")]
        public virtual void DropHandler()
        {
            // Clears the id and scene only when the object is not in a named scene, so an object
            // placed in a scene keeps its values.
            if (string.IsNullOrEmpty(gameObject.scene.name))
            {
                HandlerId = 0;
                Scene = string.Empty;
            }
        }
        #endregion API
    }
}
