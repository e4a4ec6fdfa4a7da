/*
 * Turns an outline on and off for child renderers by swapping their materials for clones.
 * Context-menu steps gather the renderers, the shaders eligible for conversion and the outline
 * shader, then collect the distinct shared materials. CreateInstances clones each one, moves it to
 * the outline shader when its shader is eligible and sets _Outline to 0.015. SetOutline(true)
 * shows the clones. SetOutline(false) matches each renderer's current material against the clones
 * and restores the original at the same index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GALMEZA.Game;
using GALMEZA.Portable.Singletons;
using GALMEZA.Plugins.Splunk;

namespace GALMEZA.Game.Environment
{
    public class OutlineEffector : MonoBehaviour
    {
        [SerializeField]
        private Renderer[] _renderers = new Renderer[0];

        public List<Material> _sharedMaterials = new List<Material>();

        public Shader[] _shaderSupportsTransition = new Shader[1];
        

        public Material[] _instancedMaterails;

        public Shader _outlineShader;

        private Action _completeAction;

        [ContextMenu("InitializeRenderers")]
        public void InitializeRenderers()
        {
            _renderers = GetComponentsInChildren<Renderer>();
            _shaderSupportsTransition = new[]
            {
                Shader.Find("PriveLin/Refactored/MultiCompile/Opaque Ultimate"),
                Shader.Find("PriveLin/Refactored/MultiCompile/Opaque Doublesided Ultimate"),
            };
            _outlineShader = Shader.Find("PriveLin/Refactored/MultiCompile/Opaque Outline Ultimate");
        }

        [ContextMenu("CollectShaderMaterails")]
        public void CollectShaderMaterails()
        {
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
                _instancedMaterails[i].name += " [OutlineTemp]";

                // Clones on any other shader keep that shader, yet they still get the _Outline
                // value and still replace the original when outlining is on.
                if (_shaderSupportsTransition.Contains(_instancedMaterails[i].shader))
                {
                    _instancedMaterails[i].shader = _outlineShader;
                }

                _instancedMaterails[i].SetFloat("_Outline", 0.015f);
            }
        }

        [ContextMenu("ApplyInstances")]
        public void ApplyInstances()
        {
            foreach (var rend in _renderers)
            {
                // A missing renderer is reported through the SplunkController singleton with this
                // object's name and skipped, so the loop does not stop.
                if (rend == null)
                {
                    SingletonMonoBehaviour<SplunkController>.Instance.SendException("[OutlineEffector] -> ApplyInstances : Null Ref", this.gameObject.name);
                    continue;
                }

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
        private void RevertToDefault()
        {
            foreach (var rend in _renderers)
            {
                if (rend == null)
                {
                    SingletonMonoBehaviour<SplunkController>.Instance.SendException("[OutlineEffector] -> RevertToDefault : Null Ref", this.gameObject.name);
                    continue;
                }

                // Array.IndexOf finds a match only while the renderer shows one of the clones, so
                // renderers that were never outlined are left as they are.
                var index = Array.IndexOf(_instancedMaterails, rend.sharedMaterial);

                if (index >= 0)
                {
                    rend.sharedMaterial = _sharedMaterials[index];
                }
            }
        }

        public void SetOutline(bool state)
        {
            // The first call builds clones from _sharedMaterials as collected. Later calls reuse
            // them, so later changes to the list are not picked up.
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
