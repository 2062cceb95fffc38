/*
 * Serializable container that holds saved values as objects keyed by string.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveGameData
{
    public Dictionary<string, object> dictionary = new Dictionary<string, object>();
}
