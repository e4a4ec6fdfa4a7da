/*
 * Keeps a list of slots taken from the shared SmartPool. Spawn takes one, parents it under _root
 * and records it. Despawn returns one and forgets it. Clear returns all of them. The indexer and
 * GetSlot read the same list, and the indexer's setter swaps an entry without touching the pool.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Portable.UI.Modules
{

    public class SpawnerUIModule : SimpleUIModule
    {
        public Transform _root;
        public List<SimpleUISlot> _spawned = new List<SimpleUISlot>();
        public SimpleUISlot _prefab;

        public SimpleUISlot this[int index]
        {
            get
            {
                return _spawned[index];
            }

            set
            {
                _spawned[index] = value;
            }
        }

        public SimpleUISlot Spawn()
        {
            var slot = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn<SimpleUISlot>(_prefab);
            slot.transform.SetParent(_root);
            // SetParent keeps world scale by default, which can leave a local scale other than
            // one, so it is reset.
            slot.transform.localScale = Vector3.one;
            _spawned.Add(slot);
            return slot;
        }

        public void Despawn(SimpleUISlot slot)
        {
            AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(slot.gameObject);
            _spawned.Remove(slot);
        }

        public SimpleUISlot GetSlot(Func<SimpleUISlot, bool> predicate)
        {
            // Returns null when no spawned slot matches.
            return _spawned.FirstOrDefault(predicate);
        }

        public override void Clear()
        {
            base.Clear();
            // Entries are nulled rather than removed inside the loop so the indices stay valid.
            // RemoveAll then empties the list in one pass.
            for (int i = 0; i < _spawned.Count; i++)
            {
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(_spawned[i].gameObject);
                _spawned[i] = null;
            }
            _spawned.RemoveAll(x => x == null);
        }
    }
}
