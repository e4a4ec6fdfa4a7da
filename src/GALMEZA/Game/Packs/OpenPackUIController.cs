/*
 * Shows a pack's possible items as a strip of pooled slots, spins the strip to land on a weighted
 * random item, and grants that item. Initialize fills the strip from a Pack and StartOpen launches
 * the Slide coroutine. Slide gets the prize from PickRandom, finds a slot holding it with
 * FindLocalPosition, and then calls Finish. While _slide is set, SetActive ignores calls and
 * IsActive reports true.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.DataBase;
using GALMEZA.Reusable;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.Pool;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Packs
{
    public class OpenPackUIController : UIController
    {
        public List<SimpleUISlot> _uiSlots = new List<SimpleUISlot>();

        public Text name;
        public Image icon;
        public ScrollRect ScrollRect;

        public RectTransform root;
        public Transform targetDot;
        public GameObject simpleUiSlot;
        public GameObject panel;
        public Pack ActiveBalances;
        public Animation anim;
        public Text text;
        public GameObject takeButton;

        public InventoryRecord ActiveRecord;

        /// <summary>
        /// Holds the running Slide coroutine, or null when idle; StartOpen only starts a new spin
        /// while this is null.
        /// </summary>
        private IEnumerator _slide;
        public Text CountText;

        private float slotOffset = 280f;
        private int _slideTimes = 5;

        private RangedFloatValue _slideSpeed = new RangedFloatValue(5f, 25f, 5f);
        public override void SetActive(bool state)
        {
            if(_slide != null)
            {
                return;
            }

            panel.SetActive(state);
            ScrollRect.enabled = state;
            anim.enabled = state;
            text.enabled = state;
        }

        public void Initialize(Pack pack)
        {
            SetActive(true);
            takeButton.SetActive(false);
            panel.SetActive(pack != null);

            if (pack == null)
            {
                Debug.Log("Pack not found;");
                return;
            }

            Debug.Log(pack.JsonString);
            name.text = Patterns.Base.InsertSymbol(pack.Name, ' ');
            icon.sprite = DataBaseManager.ToSprite(pack.Id);

            // Returns every pooled slot under root and clears the list before rebuilding, so
            // repeated calls don't stack old slots.
            SmartPool.Instance.DespawnAll(root);
            _uiSlots.Clear();
            ActiveBalances = pack;

            // Each pass adds two slots per item pair, and passes repeat until there are at least
            // 10 slots. For example, 3 pairs give 6 and then 12 slots, while 5 pairs stop at 10
            // after one pass.
            while (_uiSlots.Count < 10)
            {
                foreach (PairIntFloatArray.PairIntFloat pair in ActiveBalances.pairs.pairs)
                {
                    var o = SmartPool.Instance.Spawn(simpleUiSlot, root, Vector3.one);
                    var data = o.GetComponent<SimpleUISlot>();
                    _uiSlots.Add(data);
                    data.Clear();
                    var itemName = DataBaseManager.ToName(pair.itemId);
                    Debug.Log(itemName + pair.itemId);
                    data.Init(string.Empty, DataBaseManager.ToSprite(itemName), Color.white);
                    // The pair object itself becomes the slot's click data, which
                    // FindLocalPosition later compares with == to locate the prize.
                    data.SetCallback(null, pair);
                }

                foreach (PairIntFloatArray.PairIntFloat pair in ActiveBalances.pairs.pairs)
                {
                    var o = SmartPool.Instance.Spawn(simpleUiSlot, root, Vector3.one);
                    var data = o.GetComponent<SimpleUISlot>();
                    _uiSlots.Add(data);
                    data.Clear();
                    var itemName = DataBaseManager.ToName(pair.itemId);
                    data.Init(string.Empty, DataBaseManager.ToSprite(itemName), Color.white);
                    data.SetCallback(null, pair);
                }
            }
        }

        public void StartOpen()
        {
            // Does nothing when the active inventory record has no packs left or a spin is already
            // running.
            if(ActiveRecord.Count <= 0)
            {
                return;
            }
            if (_slide == null)
            {
                _slide = Slide();
                StartCoroutine(_slide);
            }
        }

        public void AddSpeed()
        {
            _slideSpeed.CurrentValue = 15;
        }

        public bool IsActive()
        {
            return _slide != null;
        }

        /// <summary>
        /// Phase one moves root left each frame by speed times screen width times delta time.
        /// Whenever root passes -(width/2 + slotOffset), it wraps back to -slotOffset and counts a
        /// lap, until _slideTimes laps are done.
        /// </summary>
        private IEnumerator Slide()
        {
            SetActive(false);
            var rnd = PickRandom();
            int counter = 0;
            while (counter < _slideTimes)
            {
                root.position -= Vector3.right * _slideSpeed.CurrentValue * Screen.width * Time.deltaTime;
                if (root.localPosition.x < -(root.rect.width / 2) - slotOffset)
                {
                    root.localPosition = Vector3.zero - Vector3.right * slotOffset;
                    counter++;
                }
                yield return null;
            }

            // Phase two steps root left by a twenty-fifth of the prize slot's distance from
            // targetDot, capped at the current speed, until the slot is within 25 units. For
            // example, 500 away gives 20, capped to 5 at minimum speed, and 100 away gives 4.
            // These steps are per frame and not scaled by delta time.
            var slot = FindLocalPosition(rnd, root.position.x);
            while (System.Math.Abs(slot.position.x - targetDot.position.x) > 25)
            {
                root.position -= Vector3.right * Mathf.Clamp(System.Math.Abs(slot.position.x - targetDot.position.x) / 25, 0, _slideSpeed.CurrentValue);
                if (root.localPosition.x < -(root.rect.width / 2) - slotOffset)
                {
                    root.localPosition = Vector3.zero;
                    Debug.Log(root.localPosition);
                    counter++;
                }
                yield return null;
            }

            // Clearing _slide only after Finish keeps SetActive blocked until the prize is
            // granted, and lets StartOpen run again.
            Finish(rnd);
            _slide = null;
            yield return null;
        }

        /// <summary>
        /// Shows the prize name, takes one pack from the active record and refreshes its counter,
        /// adds one of the prize item to the inventory, resets the speed to its minimum and reveals
        /// the take button.
        /// </summary>
        public void Finish(PairIntFloatArray.PairIntFloat rnd)
        {
            name.text = Patterns.Base.InsertSymbol(rnd.itemId.ToName(), ' ');
            ActiveRecord.Count--;
            SetCount(ActiveRecord.Count);
            InventoryRecord record = new InventoryRecord() { Id = rnd.itemId, Name = rnd.itemId.ToName(), Count = 1 };
            InventoryManager.AddInventoryRecordNoLimit(record);
            _slideSpeed.CurrentValue = _slideSpeed.MinValue;
            takeButton.SetActive(true);
        }

        public void SetCount(int count)
        {
            if (CountText)
            {
                CountText.text = "x" + count;
            }
        }

        [ContextMenu("DebugPosition")]
        public void DebugPosition()
        {
            Debug.Log(root.position);
        }

        /// <summary>
        /// Scans slots from index 2, skipping the first two. Returns the first slot whose click
        /// data matches the pair and whose world x is greater than minX, or null if none qualifies.
        /// </summary>
        public Transform FindLocalPosition(PairIntFloatArray.PairIntFloat pair, float minX)
        {
            for (int i = 2; i < _uiSlots.Count; i++)
            {
                var slot = _uiSlots[i];
                var item = slot.OnClickData as PairIntFloatArray.PairIntFloat;
                if (item == pair)
                {
                    Debug.Log("Data found" + slot.transform.position.x + " " + minX + "  " + item.itemId);

                    if (slot.transform.position.x > minX)
                    {
                        return slot.transform;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Picks by weighted roulette: chances are normalised to sum to 1, and the running total is
        /// walked until it reaches a uniform roll. For chances 1 and 3, the totals are 0.25 and
        /// 1.0, so a roll of 0.3 picks the second. Returns null when there is no pack or the total
        /// never reaches the roll.
        /// </summary>
        public PairIntFloatArray.PairIntFloat PickRandom()
        {
            if (ActiveBalances == null)
            {
                return null;
            }

            float sum = ActiveBalances.pairs.pairs.Sum(x => x.chance);
            float normalize = 1 / sum;
            float rnd = UnityEngine.Random.value;

            float result = 0;
            foreach (var item in ActiveBalances.pairs.pairs)
            {
                result += item.chance * normalize;
                if (result >= rnd)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
