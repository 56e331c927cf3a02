using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class GameData
{
    /// <summary>
    /// Starts empty, so a new save holds no lap times.
    /// </summary>
    public List<float> completedLaps = new List<float>();
    /// <summary>
    /// Defaults to full volume.
    /// </summary>
    public float soundVolume = 1f;
}
