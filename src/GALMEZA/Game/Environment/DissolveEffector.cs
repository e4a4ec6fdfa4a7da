/*
 * Dissolves a group of renderers through their materials. Context-menu steps fill _renderers,
 * _shaderSupports and _sharedMaterials. StartDisolve then clones each shared material, moves the
 * clone to a supported shader with the dissolve keyword on, puts the clones on the renderers and
 * runs a coroutine that raises _DissolveLevel toward 1. A call made during a running dissolve
 * rebuilds the clones and replaces the callback. The running coroutine keeps its level and writes
 * to the new array on the next frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GALMEZA.Game.Environment
{
    public class DissolveEffector : MonoBehaviour
    {
        /// <summary>
        /// Index i here pairs with index i of _instancedMaterails, and ApplyInstances relies on
        /// that pairing to find each renderer's clone.
        /// </summary>
        public List<Material> _sharedMaterials = new List<Material>();

        public Shader[] _shaderSupports = new Shader[1];

        public Renderer[] _renderers;
        public Material[] _instancedMaterails;
        public const string DISOLVE_KEYWORD_ON = "DISSOLVE_ON";
        public const string DISOLVE_KEYWORD_OFF = "DISSOLVE_OFF";
        public const string DISOLVE_LEVEL = "_DissolveLevel";

        private Action _completeAction;
        private IEnumerator _disolveProgress;

        [ContextMenu("InitializeRenderers")]
        public void InitializeRenderers()
        {
            _renderers = GetComponentsInChildren<Renderer>();
            _shaderSupports = new[]
            {
                Shader.Find("PriveLin/Refactored/MultiCompile/Opaque Ultimate"),
                Shader.Find("PriveLin/Refactored/MultiCompile/Opaque Doublesided Ultimate"),
            };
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

        public void CreateInstances()
        {
            _instancedMaterails = new Material[_sharedMaterials.Count];

            for (int i = 0; i < _instancedMaterails.Length; i++)
            {
                _instancedMaterails[i] = new Material(_sharedMaterials[i]);
                _instancedMaterails[i].name += "[Temp]";

                // Clones on a shader outside _shaderSupports move to its first entry.
                if (!_shaderSupports.Contains(_instancedMaterails[i].shader))
                {
                    _instancedMaterails[i].shader = _shaderSupports.FirstOrDefault();
                }

                if (!_instancedMaterails[i].IsKeywordEnabled(DISOLVE_KEYWORD_ON))
                {
                    _instancedMaterails[i].EnableKeyword(DISOLVE_KEYWORD_ON);
                    _instancedMaterails[i].DisableKeyword(DISOLVE_KEYWORD_OFF);
                }
            }
        }

        public void ApplyInstances()
        {
            foreach (var rend in _renderers)
            {
                if (!_sharedMaterials.Contains(rend.sharedMaterial))
                {
                    continue;
                }

                // Only a renderer's first material slot is read and replaced. Renderers whose
                // material was not collected keep it.
                rend.material = _instancedMaterails[_sharedMaterials.IndexOf(rend.sharedMaterial)];
            }
        }

        [ContextMenu("StartDisolve")]
        public void StartDisolve()
        {
            if (!Application.isPlaying) Debug.Log("Dont Start Disolving In Edit Mode! PLEASE!");
            StartDisolve(null);
        }

        public void StartDisolve(Action callback)
        {
            _completeAction = callback;
            CreateInstances();
            ApplyInstances();

            if (_disolveProgress == null)
            {
                _disolveProgress = DisolveProgress();
                StartCoroutine(_disolveProgress);
            }
        }

        IEnumerator DisolveProgress()
        {
            float disolveLevel = 0;
            while (disolveLevel < 0.99f)
            {
                // Each frame closes a Time.deltaTime share of the gap to 1. At 60 fps the gap
                // shrinks about 1.7% per frame, so 0.99 is reached after about 275 frames, roughly
                // 4.6 seconds.
                disolveLevel = Mathf.Lerp(disolveLevel, 1, Time.deltaTime);

                foreach (var material in _instancedMaterails)
                {
                    material.SetFloat(DISOLVE_LEVEL, disolveLevel);
                }

                yield return null;
            }

            if(_completeAction != null) 
                _completeAction();

            // Clearing the handle lets the next StartDisolve start a fresh coroutine.
            _disolveProgress = null;
        }
    }
}
