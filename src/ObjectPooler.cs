/*
 * Keeps reusable copies of a GameObject. CreatePool registers one pool per key on the
 * ObjectManager object and fills it with inactive copies. GetPooledObject returns the first
 * inactive copy, or instantiates a new one if growth is allowed. It does not change the returned
 * object's active state, and an inactive copy counts as free.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolveTec {
    public class ObjectPooler : MonoBehaviour {
        public GameObject pooledObject;
        public int pooledAmount;
        public bool canGrow;
        public Transform poolParent;
        /// <summary>
        /// Entries that have become null are skipped, not removed.
        /// </summary>
        public List<GameObject> pooledObjects;

        public GameObject GetPooledObject() {
            for (int i = 0; i < pooledObjects.Count; i++) {
                if (pooledObjects[i] != null) {
                    if (!pooledObjects[i].activeInHierarchy) {
                        return pooledObjects[i];
                    }
                }
            }

            // A copy made here keeps the prefab's active state and is not deactivated, unlike the
            // copies made when the pool is filled.
            if (canGrow) {
                GameObject tempObject = Instantiate(pooledObject, poolParent);
                pooledObjects.Add(tempObject);
                return tempObject;
            }

            // Without growth, a pool whose copies are all active yields null, so callers must
            // check.
            return null;
        }

        /// <summary>
        /// If the key already exists, the existing pool is returned and every other argument is
        /// ignored, even a different prefab.
        /// </summary>
        public static ObjectPooler CreatePool(GameObject obj, string key, Transform poolParent = null, int amount = 1, bool canGrow = true) {
            if (!ObjectManager.Instance.ObjectPools.ContainsKey(key)) {
                ObjectPooler tempObjectPool = ObjectManager.Instance.gameObject.AddComponent<ObjectPooler>();
                tempObjectPool.pooledObject = obj;
                tempObjectPool.pooledAmount = amount;
                tempObjectPool.canGrow = canGrow;
                tempObjectPool.poolParent = poolParent;
                tempObjectPool.pooledObjects = new List<GameObject>();

                ObjectManager.Instance.ObjectPools.Add(key, tempObjectPool);

                // An amount of 0 or less gives an empty pool, which then grows on first use if
                // canGrow is set.
                for (int i = 0; i < amount; i++) {
                    GameObject tempPoolObject = Instantiate(obj, poolParent);
                    tempPoolObject.SetActive(false);
                    tempObjectPool.pooledObjects.Add(tempPoolObject);
                }

                return tempObjectPool;
            }

            return ObjectManager.Instance.ObjectPools[key];
        }
    }
}
