/*
 * Gives a MonoBehaviour type T one scene-wide instance: Instance finds it lazily, and Awake keeps
 * whichever instance wakes first and destroys the GameObjects of later duplicates.
 */
using UnityEngine;
namespace TelviLin
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // With no T in the scene this stays null, so every later access searches and
                    // logs again.
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        Debug.LogError($"No instance of {typeof(T)} found in the scene.");
                    }
                }
                return _instance;
            }
        }
        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(this.gameObject);
                return;
            }
            _instance = this as T;
        }
    }
}
