using UnityEngine;

/// <summary>
/// Base of the game's managers that are needed from any scene (SaveGame, EventManager, ...).
/// Instance is the component in the scene if there is one, else a new GameObject carrying it is
/// made; either way it survives scene loads. Once the application quits no new one is made, so
/// Instance is null after the live one is gone (a call from a teardown does not leave a new
/// object behind). Subclasses may declare a protected constructor, Awake and OnApplicationQuit;
/// the base declares no message methods of its own.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // The live instance stays reachable while quitting, so OnApplicationQuit can still
            // save through it.
            if (_instance != null)
            {
                return _instance;
            }
            if (SingletonQuitting.quitting)
            {
                return null;
            }

            _instance = FindObjectOfType<T>();
            if (_instance == null)
            {
                GameObject singleton = new GameObject("(singleton) " + typeof(T).Name);
                _instance = singleton.AddComponent<T>();
            }
            DontDestroyOnLoad(_instance.gameObject);
            return _instance;
        }
    }
}

/// <summary>
/// Set once the application quits (Application.quitting), for Singleton, whose generic class
/// cannot take RuntimeInitializeOnLoadMethod; set back on each start, as statics outlive a play
/// session when the domain is not reloaded.
/// </summary>
static class SingletonQuitting
{
    public static bool quitting;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void Initialize()
    {
        quitting = false;
        Application.quitting += () => quitting = true;
    }
}
