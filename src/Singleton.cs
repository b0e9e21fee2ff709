/*
 * Generic lazy singleton base for MonoBehaviours: Instance finds an existing T in the scene or
 * creates a persistent GameObject holding one, and returns null once any instance has been
 * destroyed.
 */
using UnityEngine;
 
 
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    #region private members
 
    /// <summary>
    /// Static fields are per closed generic type, so each T keeps its own instance.
    /// </summary>
    private static T _instance;
 
    private static object _lock = new object();
    #endregion
 
    #region public members
 
    public static T Instance
    {
        get
        {
            if (applicationIsQuitting) {
                return null;
            }	
 
            lock (_lock)
            {
                if(_instance == null)
                {
                    _instance = (T) FindObjectOfType(typeof(T));
 
                    // With several T objects present, the first one found is returned and none is
                    // created.
                    if ( FindObjectsOfType(typeof(T)).Length > 1 )
                    {
                        return _instance;
                    }
 
                    if(_instance == null)
                    {
                        var singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();
 
                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
 
            }
        }
    }
    #endregion
 
    private static bool applicationIsQuitting = false;
 
    public void OnDestroy () {
        applicationIsQuitting = true;
    }
}
