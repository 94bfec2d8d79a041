// Stands in for PoolManager (PathologicalGames): named pools that reuse despawned clones of a prefab.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager()
        {
            Engine.onReset += Pools.Clear;
        }
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>
        /// A pool is made on first use, as the scene's pool objects would already exist.
        /// </summary>
        public SpawnPool this[string name]
        {
            get
            {
                if (!pools.TryGetValue(name, out var pool))
                {
                    pools[name] = pool = new SpawnPool();
                }
                return pool;
            }
        }

        internal void Clear()
        {
            pools.Clear();
        }
    }

    public class SpawnPool
    {
        private class Instance
        {
            public Transform prefab;
            public Transform clone;
            public bool spawned;
        }

        private readonly List<Instance> instances = new List<Instance>();

        /// <summary>
        /// Reuses a despawned clone of the prefab that still exists (a scene load may have destroyed it), else makes one.
        /// </summary>
        public Transform Spawn(Transform prefab)
        {
            var instance = instances.Find(i => !i.spawned && i.prefab == prefab && i.clone != null);
            if (instance == null)
            {
                instances.Add(instance = new Instance { prefab = prefab, clone = Object.Instantiate(prefab) });
            }
            instance.spawned = true;
            instance.clone.gameObject.SetActive(true);
            instance.clone.gameObject.SendMessage("OnSpawned");
            return instance.clone;
        }

        public void Despawn(Transform instance)
        {
            instances.Find(i => ReferenceEquals(i.clone, instance)).spawned = false;
            instance.gameObject.SendMessage("OnDespawned");
            instance.gameObject.SetActive(false);
        }

        /// <summary>
        /// Despawns after that many seconds of game time, unless it was despawned or destroyed before.
        /// </summary>
        public void Despawn(Transform instance, float seconds)
        {
            DOTween.Sequence().AppendInterval(seconds).AppendCallback(() => { if (IsSpawned(instance) && instance) Despawn(instance); }).Play();
        }

        public bool IsSpawned(Transform instance)
        {
            return instances.Exists(i => i.spawned && ReferenceEquals(i.clone, instance));
        }
    }
}
