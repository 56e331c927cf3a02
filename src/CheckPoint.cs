using UnityEngine;

/// <summary>
/// Common check point script
/// </summary>
public class CheckPoint : MonoBehaviour
{
    /// <summary>
    /// Handle aciton when reaching.
    /// </summary>
    public System.Action OnReaching;

    /// <summary>
    /// Whether the check point has been reached. If reach it successfully, don't count it anymore.
    /// </summary>
    public bool isReached;

    /// <summary>
    /// Any collider entering counts as reaching.
    /// </summary>
    void OnTriggerEnter()
    {
        // Counts once. With no handler subscribed, the visit is not recorded.
        if (OnReaching != null && !isReached)
        {
            isReached = true;
            OnReaching();
        }
    }
}
