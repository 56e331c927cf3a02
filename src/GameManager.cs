using UnityEngine;

/// <summary>
/// Holds the rider's card number for the score upload and puts the race HUD back to a lap's start.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The rider's card number, set in the scene. Left empty, the end-lap popup shows without
    /// uploading.
    /// </summary>
    public string cardNumber = string.Empty;

    [SerializeField]
    private Timer Timer;

    /// <summary>
    /// Shows the lap time at once, so the display reads 00:00 right after a reset rather than the
    /// old time for up to a second.
    /// </summary>
    public void ResetUI()
    {
        Timer.OnTimeUpdated(GameLogic.moveTime);
    }
}
