using System;
using UnityEngine;

/// <summary>
/// One world (land) of the Main scene; GM.Worlds holds them in world order.
/// </summary>
public class WorldControll : MonoBehaviour
{
    /// <summary>
    /// Set when the land is unlocked (Odblokuj); saved by SaveLoad.
    /// </summary>
    public bool tapButtonUnlocked;

    /// <summary>
    /// How many buildings of this world are bought (active). The world number is this object's
    /// place in GM.Worlds plus one.
    /// </summary>
    public int objectCount
    {
        get
        {
            int world = Array.IndexOf(GM.instance.Worlds, gameObject) + 1;
            int count = 0;
            foreach (Obiekt_controll building in GM.instance.buildings)
            {
                if (building.currentWorld == world && building.gameObject.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
