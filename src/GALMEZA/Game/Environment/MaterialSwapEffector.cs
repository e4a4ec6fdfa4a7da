/*
 * Swaps a hierarchy's materials for clones that all use one shader, and can swap them back.
 * GameInitialize(root) gathers the renderers under root, records their distinct shared materials
 * and clones each with _shader, which the Initialize context-menu step sets. SetActive(true) shows
 * the clones and SetActive(false) restores the originals, while SetColor tints every clone. All
 * three depend on index i of _sharedMaterials pairing with index i of _instancedMaterails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace GALMEZA.Game.Environment
{
    public class MaterialSwapEffector : MonoBehaviour
    {
        public List<Material> _sharedMaterials = new List<Material>();

        public Renderer[] _renderers;
        public Material[] _instancedMaterails;

        public Shader _shader;

        private Action _completeAction;

        [ContextMenu("Initialize")]
        public void Initialize()
        {
            _shader = Shader.Find("Sprites/Default Overlay");
        }

        public void GameInitialize(GameObject root)
        {
            InitializeRenderers(root);
            CollectShaderMaterails();
            CreateInstances();
        }

        [ContextMenu("InitializeRenderers")]
        public void InitializeRenderers()
        {
            InitializeRenderers(gameObject);
        }

        public void InitializeRenderers(GameObject root)
        {
            _renderers = root.GetComponentsInChildren<Renderer>();
        }

        [ContextMenu("CollectShaderMaterails")]
        public void CollectShaderMaterails()
        {
            // The list is never cleared, so repeated calls only append materials not yet seen and
            // earlier indexes stay valid.
            foreach (var rend in _renderers)
            {
                if (!_sharedMaterials.Contains(rend.sharedMaterial))
                {
                    _sharedMaterials.Add(rend.sharedMaterial);
                }
            }
        }

        [ContextMenu("CreateInstances")]
        public void CreateInstances()
        {
            _instancedMaterails = new Material[_sharedMaterials.Count];

            for (int i = 0; i < _instancedMaterails.Length; i++)
            {
                _instancedMaterails[i] = new Material(_sharedMaterials[i]);
                _instancedMaterails[i].name += " [Swaped]";
                // Every clone takes _shader, whatever shader its source used.
                _instancedMaterails[i].shader = _shader;
            }
        }

        [ContextMenu("ApplyInstances")]
        public void ApplyInstances()
        {
            foreach (var rend in _renderers)
            {
                if (!_sharedMaterials.Contains(rend.sharedMaterial))
                {
                    continue;
                }

                var index = _sharedMaterials.IndexOf(rend.sharedMaterial);

                if (index >= 0)
                {
                    rend.material = _instancedMaterails[index];
                }
                else
                {
                    Debug.Log("ApplyInstances INDEX LESS 0");
                }
            }
        }

        [ContextMenu("RevertToDefault")]
        public void RevertToDefault()
        {
            foreach (var rend in _renderers)
            {
                // After ApplyInstances a renderer's sharedMaterial is its clone, so the clone's
                // position gives the original at the same index in _sharedMaterials. A renderer
                // that is not showing a clone is logged and left alone.
                var index = Array.IndexOf<Material>(_instancedMaterails, rend.sharedMaterial);

                if (index >= 0)
                {
                    rend.sharedMaterial = _sharedMaterials[index];
                }
                else
                {
                    Debug.Log("INDEX LESS 0");
                }
            }
        }

        public void SetColor(Color color)
        {
            // This needs the clone array to exist, so call it after CreateInstances or
            // GameInitialize.
            for (int i = 0; i < _instancedMaterails.Length; i++)
            {
                _instancedMaterails[i].SetColor("_Color", color);
            }
        }

        public void SetActive(bool state)
        {
            // Clones are built lazily from whatever _sharedMaterials holds at this moment.
            if (_instancedMaterails == null || _instancedMaterails.Length == 0)
                CreateInstances();

            if (state)
            {
                ApplyInstances();
            }
            else
            {
                RevertToDefault();
            }
        }
    }
}
