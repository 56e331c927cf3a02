using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// These defaults apply when there is no save file or the saved data can't be read.
/// </summary>
[Serializable]
public class GameData
{
    /// <summary>
    /// Starts empty, so a new save holds no lap times.
    /// Each entry is a lap time in seconds, and the count is the number of finished laps.
    /// </summary>
    public List<float> completedLaps = new List<float>();
    /// <summary>
    /// Defaults to full volume.
    /// </summary>
    public float soundVolume = 1f;
}
