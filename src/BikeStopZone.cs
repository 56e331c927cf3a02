using UnityEngine;

/// <summary>
/// Script for each special bike check point. The player does not need to stop, 
/// but make sure there will be a trigger when any player going through.
/// </summary>
public class BikeStopZone : MonoBehaviour
{
    /// <summary>
    /// Self explanation
    /// </summary>
    public System.Action BoyEntered;

    /// <summary>
    /// Self explanation
    /// </summary>
    public System.Action BoyExit;

    /// <summary>
    /// Self explanation
    /// </summary>
    public System.Action PlayerEntered;

    /// <summary>
    /// Self explanation
    /// </summary>
    public System.Action PlayerExit;

    void Awake()
    {

    }

    /// <summary>
    /// The tag checks are independent, so only Boy and Player colliders raise events, and nothing
    /// happens when no handler is subscribed.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(GameLogic.TAG_BOY) && BoyEntered != null)
        {
            BoyEntered();
        }

        if (other.CompareTag(GameLogic.TAG_PLAYER) && PlayerEntered != null)
        {
            PlayerEntered();
        }
    }

    /// <summary>
    /// Exit mirrors entry: a leaving collider raises the exit action for its tag.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(GameLogic.TAG_BOY) && BoyExit != null)
        {
            BoyExit();
        }

        if (other.CompareTag(GameLogic.TAG_PLAYER) && PlayerExit != null)
        {
            PlayerExit();
        }
    }
}
