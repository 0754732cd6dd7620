using System.Collections.Generic;
using TelviLin;
using UnityEngine;

namespace Bubbles.Controller
{
    /// <summary>
    /// Shared pool of inactive copies; an object is in use while it is active and goes back to the
    /// pool by being deactivated.
    /// </summary>
    public class ObjectPooling<T, TSelf> : Singleton<TSelf> where T : MonoBehaviour where TSelf : MonoBehaviour
    {
        [SerializeField] private T _prefab;
        [SerializeField] private int _amountToPool;

        protected List<T> _pooledObjects = new List<T>();

        void Start()
        {
            for (int i = 0; i < _amountToPool; i++)
            {
                T pooledObject = Instantiate(_prefab);
                pooledObject.gameObject.SetActive(false);
                AddToPool(pooledObject);
            }
        }

        /// <summary>
        /// The first inactive object, or null when every one is in use.
        /// </summary>
        public GameObject GetPooledObject()
        {
            foreach (T pooledObject in _pooledObjects)
            {
                if (!pooledObject.gameObject.activeInHierarchy)
                {
                    return pooledObject.gameObject;
                }
            }
            return null;
        }

        public void AddToPool(T pooledObject)
        {
            _pooledObjects.Add(pooledObject);
        }
    }
}
