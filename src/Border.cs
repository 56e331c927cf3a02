using UnityEngine;

/// <summary>
/// Border Gate for entry, exit and passing by to the most complicated intersect. 
/// Entry and exit will be count for the light signal, but passing by 
/// will destract the light.
/// </summary>
public class Border : MonoBehaviour
{
    /// <summary>
    /// Entry type, exit type and by the way type
    /// </summary>
    public Type borderType;

    /// <summary>
    /// Entry type, exit type and by the way type
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Entry type
        /// </summary>
        Entry,
        /// <summary>
        /// Exit type
        /// </summary>
        Exit,
        /// <summary>
        /// By the way type
        /// </summary>
        Side,
    }

    void Awake()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // This gate must sit under a parent object, whose name is also used to pick the turn-light
        // pattern.
        print(transform.gameObject.transform.parent.name);
        if (borderType == Type.Side) // intersecting Pattern
        {
            PlayerLogic.onIntersectingPattern();
        }

        if (borderType == Type.Entry || borderType == Type.Exit)
        {
            // Entry and Exit both flip the flag rather than set it, so it stays right only while
            // crossings come in entry/exit pairs. Any collider flips it, not only the player.
            PlayerLogic.isInsidePattern = !PlayerLogic.isInsidePattern;
            // The turn light is enabled only on entering a pattern whose parent name contains
            // Pattern4.
            if (PlayerLogic.isInsidePattern && borderType == Type.Entry && transform.gameObject.transform.parent.name.Contains("Pattern4"))
            {
                PlayerLogic.isEnableTurnLight = true;
                PlayerLogic.onEnableTurnLight();
                print("Enable Light");

            }

            // Any Exit gate turns an enabled light off, whatever pattern it belongs to.
            if (borderType == Type.Exit && PlayerLogic.isEnableTurnLight)
            {
                PlayerLogic.isEnableTurnLight = false;
                print("Disable Light");
                PlayerLogic.onDisbleTurnLight();
            }
        }
    }
}
