/*
 * Switches on the assigned Save or Load object when SaveGame or LoadGame is called; neither method
 * switches it off.
 */
using UnityEngine;

internal class ProfileSaveScript : MonoBehaviour
{
    public GameObject Save;

    public GameObject Load;

    public void SaveGame()
    {
        Save.SetActive(true);
    }

    public void LoadGame()
    {
        Load.SetActive(true);
    }
}
