using System.Collections;
using System.Linq;
using GALMEZA.Game.GameOver;
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.HelperSystem.Actions;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using GALMEZA.Services.Analytics;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine.EventSystems;

namespace GALMEZA.Game.Cutscenes
{
    public class NewGameCutscene : AbstractCutscene
    {
        public const string TUTORIAL_KEY = "TUTORIAL_DONE";

        public static bool IsDone
        {
            get { return PlayerPrefs.HasKey(TUTORIAL_KEY); }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetString(TUTORIAL_KEY, "true");
                }
                else
                {
                    PlayerPrefs.DeleteKey(TUTORIAL_KEY);
                }
            }
        }

        public GameObject character;
        public GameObject head;
        public Transform characterRoot;
        public Animator Animator;
        public PersonController PersonController;


        [SerializeField] private Transform _chestPlayerPos;
        [SerializeField] private Transform _lookTarget;
        [SerializeField] private DropBase _fakeChestWithLoot;
        [SerializeField] private GameObject _fakeCanvas;
        [SerializeField] private Image _background;

        private GameObject _gamePlayer;
        [SerializeField] private Camera _helperCamera;
        [SerializeField] private Transform _defaultDot;
        [SerializeField] private float _distanceToChest = 2;

        private float _moveTimer;

        private bool _waitForTutorComplete = true;

        private bool _cachedHelperState;

        private void Start()
        {

            if (PersonController == null)
            {
                if (SingletonMonoBehaviour<PersonInput>.HasInstance)
                {
                    PersonController = SingletonMonoBehaviour<PersonInput>.Instance._controller;
                }
            }

            if (DayCycleManager.Instance)
            {
                DayCycleManager.Instance.DayCycle.Percents = 0.3f;
            }

            Run();
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public void PresetScene()
        {
            if (DayCycleManager.Instance)
            {
                DayCycleManager.Instance.DayCycle.Percents = 0.2f;
            }
        }

        public void PresetCharacter()
        {
            character.transform.position = characterRoot.position;
            Animator.SetLayerWeight(1, 0);
            SingletonMonoBehaviour<PersonInput>.Instance.ForceState =
                PersonInput.PersonMoveState.Dead;
            PersonController.aimIk.UseWeight = true;
            PersonController.aimIk.Weight = 0;
            PersonController.DoLookIk = false;
            PersonController.moving.EnableAdditiveRotate = false;
            PersonController._targetManager.EnableYClamp = true;
        }

        public void RevertCharacter()
        {
            GlobalGameManager.IsNewGame = false;
            Animator.SetLayerWeight(1, 1);
            SingletonMonoBehaviour<PersonInput>.Instance.ForceState =
                PersonInput.PersonMoveState.None;
            PersonController.aimIk.UseWeight = true;
            PersonController.aimIk.Weight = 0;
            PersonController.DoLookIk = true;
            PersonController.moving.EnableAdditiveRotate = true;
            PersonController._targetManager.EnableYClamp = false;
        }

        public void SetDefaultCanvas()
        {
            var gameCanvas =
                GameUIManager.Instance.UIControllers.FirstOrDefault(x => x is GameCanvasUIController) as
                    GameCanvasUIController;
            gameCanvas.Hud.SetActive(true);
            gameCanvas.SetActiveController<HudMenuUIContoller>(true);
            gameCanvas.UserControlls.gameObject.SetActive(true);
            gameCanvas.UserControlls.Joystick.gameObject.SetActive(true);
            gameCanvas.UserControlls.Joystick.HideOnRelease = true;
            gameCanvas.UserControlls.TouchPad.SetActive(true);
            gameCanvas.UserControlls.AttackPanel.SetActive(true);
            gameCanvas.UserControlls.UseButton.SetActive(true);
        }

        public override void Run()
        {
            PresetCharacter();
            PresetScene();
            _mainIE = MainCoroutine();
            StartCoroutine(_mainIE);
        }

        private IEnumerator _mainIE;

        public override void Run(object data)
        {
        }


        public override void Stop(bool callComplete)
        {
        }

        IEnumerator MainCoroutine()
        {
            LocationManager_v2.instance.player = PersonController.transform;
            _fakeChestWithLoot.IsPickupAble = false;
            AnalyticsService.SendEvent("Game", "Tutorial", "1");
            GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
            var gameCanvas =
                GameUIManager.Instance.UIControllers.FirstOrDefault(x => x is GameCanvasUIController) as
                    GameCanvasUIController;
            gameCanvas.Hud.SetActive(false);
            gameCanvas.SetActiveController<HudMenuUIContoller>(false);
            gameCanvas.UserControlls.gameObject.SetActive(true);
            gameCanvas.UserControlls.Joystick.gameObject.SetActive(false);
            gameCanvas.UserControlls.Joystick.HideOnRelease = false;
            gameCanvas.UserControlls.AttackPanel.SetActive(false);
            gameCanvas.UserControlls.UseButton.SetActive(false);

            yield return LoadHelper();
            SetFakeCanvasState(true);
            head.SetActive(false);
            yield return Patterns.Base.AlphaFade(_background, -1);
            SetFakeCanvasState(false);


            //Phase2
            yield return LookTutorial();


            SingletonMonoBehaviour<PersonInput>.Instance.ForceState =
                PersonInput.PersonMoveState.Lay;
            gameCanvas.UserControlls.Joystick.gameObject.SetActive(true);
            AnalyticsService.SendEvent("Game", "Tutorial", "2");
            yield return MovementTutorial();


            
            Animator.SetInteger("WeaponArmed", -1);
            SingletonMonoBehaviour<PersonInput>.Instance.ForceState =
                PersonInput.PersonMoveState.Crouch;
            gameCanvas.UserControlls.SetActivePanels(false);
            StartCoroutine(CorrectPlayerPos());
            StartCoroutine(LookAtChest());
            Animator.SetLayerWeight(1, 1);
            yield return PutHandOnChest();
            _fakeChestWithLoot.IsPickupAble = true;

            //PHASE 3

            gameCanvas.UserControlls.TouchPad.SetActive(false);
            gameCanvas.UserControlls.Joystick.gameObject.SetActive(false);
            gameCanvas.UserControlls.AttackPanel.SetActive(true);
            AnalyticsService.SendEvent("Game", "Tutorial", "3");
            yield return OpenTutorial();


            yield return RemoveHandOnChest();
            Animator.SetLayerWeight(1, 0f);
            Animator.SetInteger("WeaponArmed", 0);
            SingletonMonoBehaviour<PersonInput>.Instance.ForceState =
                PersonInput.PersonMoveState.Run;

            SetDefaultCanvas();

            RevertCharacter();
            Complete();
        }

        IEnumerator LookAtChest()
        {
            Debug.Log("[Cutscene] -> LookAtChest");
            while (PersonController._targetManager.LookAt(_lookTarget.position, Time.deltaTime * 3) > 1)
            {
                yield return null;
            }
        }

        private IEnumerator LookTutorial()
        {
            Debug.Log("[Cutscene] -> LookTutorial");
            AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.ReportEvent(
                HelperEventType.TutorialPhase2);

            var total = 0f;
            while (total < 10)
            {
                total += Mathf.Abs(CnControls.CnInputManager.GetAxis("Screen Touch X")) * Time.deltaTime;
                total += Mathf.Abs(CnControls.CnInputManager.GetAxis("Screen Touch Y")) * Time.deltaTime;
                yield return null;
            }
        }

        IEnumerator MovementTutorial()
        {
            Debug.Log("[Cutscene] Movement Update");
            AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.ReportEvent(
                HelperEventType.TutorialPhase1);
            
            while (!IsMovementTutorComplete())
            {
                PersonController._targetManager.LookAt(_lookTarget.position, Time.deltaTime / 2);
                PersonController.transform.forward = Vector3.Scale(_chestPlayerPos.transform.position - PersonController.transform.position, Vector3.one - Vector3.up);
                Debug.DrawRay(PersonController.transform.position,  (_chestPlayerPos.transform.position - PersonController.transform.position), Color.red);
                yield return null;
            }
        }

        IEnumerator CorrectPlayerPos()
        {
            while ((PersonController.transform.position - _chestPlayerPos.position).magnitude > 0.1f)
            {
                PersonController.transform.position = Vector3.Lerp(PersonController.transform.position,
                    _chestPlayerPos.position, Time.deltaTime * 3);
                yield return null;
            }
        }

        private bool IsMovementTutorComplete()
        {
            return Vector3.SqrMagnitude(_chestPlayerPos.transform.position - PersonController.transform.position) <
                   0.1f;
        }

        private bool IsLookTutorComplete()
        {
            return !_waitForTutorComplete;
        }

        private void SetFakeCanvasState(bool isActive)
        {
            _fakeCanvas.SetActive(isActive);
        }

        IEnumerator PutHandOnChest()
        {
            while (PersonController.aimIk.Weight < 1)
            {
                PersonController.aimIk.Weight = Mathf.Lerp(PersonController.aimIk.Weight, 1.2f, Time.deltaTime);
                yield return null;
            }

            PersonController.aimIk.Weight = 1;
        }

        IEnumerator RemoveHandOnChest()
        {
            Debug.Log("RemoveHandOnChest");
            while (PersonController.aimIk.Weight > 0f)
            {
                PersonController.aimIk.Weight = Mathf.Lerp(PersonController.aimIk.Weight, -0.2f, Time.deltaTime);
                Animator.SetLayerWeight(1, PersonController.aimIk.Weight);
                yield return null;
            }

            PersonController.aimIk.Weight = 0;
        }

        private IEnumerator OpenTutorial()
        {
            Debug.Log("[Cutscene] OpenTutorial");
            AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.ReportEvent(
                HelperEventType.TutorialPhase3);
            yield return new WaitUntil(() => ActionTutorialPhase3._isUseClicked);
            Debug.Log("[Cutscene] OpenTutorial Finshed");
        }

        private void OnUseInputHandler(bool state)
        {
            SmartUseController.OnUseInput -= OnUseInputHandler;

            var drop = _fakeChestWithLoot.GetComponent<IInteractable>();
            if (drop != null)
            {
                drop.Use();
            }

            GameUIManager.Instance.SetActiveController((UIController) null);
        }


        protected override void Complete()
        {
            IsDone = true;

            if (GameOverManager.HasInstance)
            {
                GameOverManager.Instance.SetRaspawnPosition(PersonController.transform.position);
            }

            var lastRot = PersonController._targetManager._targetRotation;
            lastRot.z = 0;
            var lastPos = PersonController.transform.position;
            var lastRotation = PersonController.transform.rotation;
            Destroy(character);
            SingletonMonoBehaviour<PersonInput>.Instance = null;
            var player = SingletonMonoBehaviour<PlayerSpawn>.Instance.Spawn(lastPos, lastRotation);
            SingletonMonoBehaviour<PersonInput>.Instance._controller._targetManager._targetRotation = lastRot;

            PlayerStats.Instance.SetNewGameStats();
            SetFakeCanvasState(false);
#if (!UNITY_IOS && !UNITY_ANDROID)
            EventSystem.current.SetSelectedGameObject(null);
#endif
            if (AutoSingletonMonoBehaviour<HelperController>.Instance)
            {
                AutoSingletonMonoBehaviour<HelperController>.Instance.CompleteTutorial();
            }

            AnalyticsService.SendEvent("Game", "Tutorial", "4");
            base.Complete();
        }

        

        IEnumerator LoadHelper()
        {
            var helperScene = SceneManager.GetSceneByName("HelperInterface");
            if (!helperScene.isLoaded)
            {
                SceneManager.LoadSceneAsync("HelperInterface", LoadSceneMode.Additive);
            }

            while (!helperScene.isLoaded)
            {
                Debug.Log("!helperScene.isLoaded");
                yield return null;
                helperScene = SceneManager.GetSceneByName("HelperInterface");
            }
            Debug.Log("CleanTutorial");
            AutoSingletonMonoBehaviour<HelperController>.Instance.CleanTutorial();
        }
    }
}
