using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    /// <summary>
    /// These defaults apply when there is no save file or the saved data can't be read.
    /// </summary>
    public float soundVolume = 0.7f;
    /// <summary>
    /// Each entry is a lap time in seconds, and the count is the number of finished laps.
    /// </summary>
    public List<float> completedLaps = new List<float>();   
}
