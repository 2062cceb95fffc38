/*
 * Holds two static string properties, CloudPlayerData and CloudPrestizData, readable from
 * anywhere.
 */
using UnityEngine;

public class CloudVariables : MonoBehaviour
{

    public static string CloudPlayerData
    {
        get;
        set;
    }
    
    public static string CloudPrestizData
    {
        get;
        set;
    }
}
