/*
 * A seasonal tree that plays a sound when used and runs a 24-hour in-game timer before it yields
 * loot. Use toggles audio: a use while the clip plays only stops it, and any other use starts the
 * timer if none is saved and plays the AudioEvent. The deadline lives in the save under XMAS_KEY
 * plus the InstanceSave handler id, and the presence of that key means the timer is running. While
 * it runs, a material overlay value eases toward 10 after a load and a world canvas shows the
 * countdown on each player update. When the timer ends, the overlay eases back to 0, the key is
 * removed and the attached DropBase becomes a pickable drop.
 */
using System;
using System.Globalization;
using System.Collections;
using UnityEngine;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI;
using GALMEZA.Game.Person;
using GALMEZA.Game.DataBase;
using GALMEZA.Reusable.Scriptable;

namespace GALMEZA.Game.Interact
{
    public class XMassInteractable : InteractableBase
    {
        public AudioSource _source;
        public AudioEvent _AudioEvent;

        /// <summary>
        /// Lazily finds or adds an AudioSource, so Use always has one to play on.
        /// </summary>
        public AudioSource Source
        {
            get
            {
                if (_source == null)
                {
                    _source = GetComponent<AudioSource>();
                }
                if (_source == null)
                {
                    _source = gameObject.AddComponent<AudioSource>();
                }
                return _source;
            }
        }
                public Material MaterialLerp;
                /// <summary>
                /// Handle of the running LerpTo coroutine, kept so that Lerp can stop it before it
                /// starts another.
                /// </summary>
                public IEnumerator _lerpTo;
        public DropBase _dropBase;
                /// <summary>
                /// Length of the timer in in-game hours; it is also the divisor for the progress
                /// fill.
                /// </summary>
                public const float WAIT_HOURS = 24;
        public const string XMAS_KEY = "XMAS_TREE_TIME";

        public override IconPath IconName => IconPath.XMass;

        public override bool IsActive
        {
            get
            {
                // Active whenever the object is, so the tree can be used again to replay or stop
                // its sound.
                return gameObject.activeInHierarchy;
            }
        }

        public override float InteractTime => 0.25f;

        public override void Use()
        {
            // A use while audio plays only stops it and never starts the timer.
            if (Source.isPlaying) 
            {
                Source.Stop();
                return;
            }

            if (!IsGrowing)
            {
                InitializeProcess();
            }

            if (_AudioEvent != null) {
                _AudioEvent.Play(Source);
            }
        }


        /// <summary>
        /// Restarting rather than stacking keeps a single coroutine writing to the material.
        /// </summary>
        public void Lerp(float value)
        {
            if (_lerpTo != null)
            {
                StopCoroutine(_lerpTo);
            }
            _lerpTo = LerpTo(value);
            StartCoroutine(_lerpTo);
        }

        public IEnumerator LerpTo(float value)
        {
            Debug.Log("Lerp started: " + value);
            var start = MaterialLerp.GetVector("_OverlayDirection");
            // Each frame moves y by the fraction deltaTime/60 of the remaining gap, an easing with
            // a time constant near 60 seconds. From 0 toward 10 it comes within 0.1 after about 60
            // * ln(100), roughly 276 seconds, and then stops without snapping to the target.
            while (System.Math.Abs(start.y - value) > 0.1f)
            {
                start.y = Mathf.Lerp(start.y, value, Time.deltaTime / 60);
                MaterialLerp.SetVector("_OverlayDirection", start);
                yield return null;
            }
            Debug.Log("Lerp finished: " + value);
        }

        /// <summary>
        /// Lazily finds or adds the DropBase used for the reward.
        /// </summary>
        public DropBase DropBase
        {
            get
            {
                if (_dropBase == null)
                {
                    _dropBase = GetComponent<DropBase>();
                }
                if (_dropBase == null)
                {
                    _dropBase = this.gameObject.AddComponent<DropBase>();

                }
                return _dropBase;
            }
        }

        /// <summary>
        /// Shows the canvas, then writes a deadline WAIT_HOURS ahead, which makes IsGrowing true.
        /// </summary>
        public void InitializeProcess()
        {
            Debug.Log("InitializeFarm");
            InitializePlant();
            SetTime();
        }


        [SerializeField] private SimpleWorldCanvas _canvas;

        public GameObject worldTimeCanvas;

        public void OnEnable()
        {
            // The handler is added every time the object is enabled, whether or not a timer runs,
            // so UpdateProgress checks IsGrowing itself before it touches the canvas.
            PlayerStats.OnPlayerUpdate += UpdateProgress;
            Patterns.Base.SetLayer(gameObject, (int)Layers.PhysicLayers.Interactable);
        }
        public void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Start calls this override, so a saved timer is restored right after base setup.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            CheckSavedData();
        }
        public override void OnStateEnter()
        {
            // True only after a finished timer made the drop persistent and Use then cleared
            // IsPickupAble; Delete then removes any remaining key and hides the canvas.
            if (DropBase.DontDestroyOnUse)
            {
                if (!DropBase.IsPickupAble)
                {
                    Services.Analytics.AnalyticsService.SendEvent("Farm", "Pickuped", string.Empty);
                    Delete();
                }
            }
        }

        public void OnDisable()
        {
            PlayerStats.OnPlayerUpdate -= UpdateProgress;
        }

        public void SetTime()
        {
            // 24 in-game hours from TimeManager's current time.
            GrowTime = TimeManager.CurrentDateTime.AddHours(WAIT_HOURS);
        }

        public void CheckSavedData()
        {
            // A running timer found in the save brings the overlay back toward 10 and shows the
            // canvas again.
            if (InstanceSave && IsGrowing)
            {
                Lerp(10);
                InitializePlant();
            }
        }

        public void InitializePlant()
        {
            // The timer canvas is spawned from the pool only once and parented to the tree; later
            // calls just reactivate it.
            if (_canvas == null)
            {
                var go = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(worldTimeCanvas, this.transform.position, Quaternion.identity);
                go.transform.SetParent(transform);
                _canvas = go.GetComponent<SimpleWorldCanvas>();
                _canvas.Init(Camera.main);
            }

            _canvas.gameObject.SetActive(true);
        }

        public void UpdateProgress()
        {
            if (IsGrowing)
            {
                var diff = GrowTime - TimeManager.CurrentDateTime;
                if (diff.TotalSeconds > 0)
                {
                    // Cuts TimeSpan text at the first dot, so 05:12:40.2500000 becomes 05:12:40
                    // for spans under a day.
                    var text = diff.ToString().Split('.')[0];
                    _canvas.SetText(text);
                    // Fill goes from 0 to 1 over the whole wait: with 12 hours left it is 1 -
                    // 43200/3600/24 = 0.5.
                    _canvas.SetFill((float)(1 - diff.TotalSeconds / 3600 / WAIT_HOURS));
                }
                else 
                {
                    if (IsGrowing)
                    {
                        // Delete removes the key here, so later updates fail the outer check; the
                        // drop is then set up from the name-derived source with an interactable
                        // collider.
                        if (!DropBase.IsPickupAble)
                        {
                            Lerp(0);
                            Delete();
                            DropBase.Initialize(string.Empty, true);
                        }
                        DropBase.DontDestroyOnUse = true;
                        DropBase.IsPickupAble = true;
                    }
                }
            }
        }

        public DateTime _growTime;
        public DateTime GrowTime
        {
            get
            {
                // A default value means nothing is cached yet, so the deadline is parsed back from
                // the save with the same invariant culture used to write it.
                if (_growTime == default(DateTime))
                {
                    _growTime = DateTime.Parse(SaveController.GetKey<string>(XMAS_KEY + _instanceSave.HandlerId, SaveController.GlobalSaveId), CultureInfo.InvariantCulture);
                }
                return _growTime;
            }
            set
            {
                _growTime = value;
                SaveController.WriteKey<string>(XMAS_KEY + InstanceSave.HandlerId, value.ToString(CultureInfo.InvariantCulture), SaveController.GlobalSaveId);
            }
        }

        /// <summary>
        /// The running state is whether the deadline key exists, not a field.
        /// </summary>
        public bool IsGrowing => SaveController.HasKey(XMAS_KEY + InstanceSave.HandlerId, SaveController.GlobalSaveId);

        /// <summary>
        /// Ends the timer state; the canvas is hidden only when it exists.
        /// </summary>
        private void Delete()
        {
            if (_canvas)
            {
                _canvas.gameObject.SetActive(false);
            }
            SaveController.DeleteKey(XMAS_KEY + InstanceSave.HandlerId, SaveController.GlobalSaveId);
        }

        [SerializeField] private InstanceSave _instanceSave;
        /// <summary>
        /// Lazily finds or adds the InstanceSave whose HandlerId makes this tree's save key unique.
        /// </summary>
        public InstanceSave InstanceSave
        {
            get
            {
                if (_instanceSave == null)
                {
                    _instanceSave = GetComponent<InstanceSave>();
                }
                if (_instanceSave == null)
                {
                    _instanceSave = this.gameObject.AddComponent<InstanceSave>();
                }
                return _instanceSave;
            }
        }
    }
}
