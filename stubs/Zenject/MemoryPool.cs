// Stand-in for Zenject's memory pools: MemoryPoolBase<TValue> keeps the despawned items and makes new ones through
// the container; MonoMemoryPool<TValue> activates spawned items' GameObjects and deactivates created and despawned ones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class MemoryPoolBase<TValue>
    {
        readonly Stack<TValue> _inactiveItems = new Stack<TValue>();
        Func<TValue> _factory;

        internal void Setup(Func<TValue> factory, int initialSize)
        {
            _factory = factory;
            for (int i = 0; i < initialSize; i++)
                _inactiveItems.Push(CreateItem());
        }

        public TValue Spawn()
        {
            TValue item = _inactiveItems.Count > 0 ? _inactiveItems.Pop() : CreateItem();
            OnSpawnedItem(item);
            return item;
        }

        /// <summary>
        /// Pushes the item even if it is already in the pool, so one item can later be spawned
        /// twice, while Zenject's pool rejects despawning an item twice.
        /// </summary>
        public void Despawn(TValue item)
        {
            OnDespawnedItem(item);
            _inactiveItems.Push(item);
        }

        TValue CreateItem()
        {
            TValue item = _factory();
            OnCreatedItem(item);
            return item;
        }

        private protected virtual void OnCreatedItem(TValue item)
        {
        }

        private protected virtual void OnSpawnedItem(TValue item)
        {
        }

        private protected virtual void OnDespawnedItem(TValue item)
        {
        }
    }

    public class MonoMemoryPool<TValue> : MemoryPoolBase<TValue> where TValue : Component
    {
        private protected override void OnCreatedItem(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        private protected override void OnSpawnedItem(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        private protected override void OnDespawnedItem(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }
}
