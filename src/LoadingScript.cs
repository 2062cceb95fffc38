using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Loading scene's script: goes on to the Main scene.
/// </summary>
public class LoadingScript : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene("Main");
    }
}
