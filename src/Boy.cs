/*
 * Walks a character over the ground toward a target point, turning it gradually and reporting its
 * current speed to other components on the same object through a SetSpeed message.
 */
using UnityEngine;

public class Boy : MonoBehaviour
{
    public float speed = 3.0f;
    public float rotationSpeed = 5.0f;

    public void MoveTowards(Vector3 position)
    {
        Vector3 deltaDistance = position - this.transform.position;
        deltaDistance.y = 0f;
        // Within half a unit of the target, measured on the ground plane, the character stops and
        // reports zero speed.
        if (deltaDistance.magnitude < .5f)
        {
            this.SendMessage("SetSpeed", 0.0);
            return;
        }

        transform.rotation = Quaternion.Slerp(transform.rotation,
                                      Quaternion.LookRotation(deltaDistance),
                                      rotationSpeed * Time.deltaTime);
        this.transform.eulerAngles = new Vector3(0,
                                                this.transform.eulerAngles.y, 0);
        Vector3 forward = this.transform.TransformDirection(Vector3.forward);
        // Facing straight at the target gives a factor of 1 and the full speed of 3; 60 degrees
        // off gives 0.5 and a speed of 1.5; sideways or behind clamps to 0, so it only turns.
        float speedModifier = Vector3.Dot(forward, deltaDistance.normalized);
        speedModifier = Mathf.Clamp01(speedModifier);
        deltaDistance = forward * speed * speedModifier;
        this.GetComponent<CharacterController>().SimpleMove(deltaDistance);
        this.SendMessage("SetSpeed", speed * speedModifier, SendMessageOptions.DontRequireReceiver);
    }

    private void RotateTowards(Vector3 position)
    {
        // Turns in place without moving, and skips targets within 0.1 units.
        this.SendMessage("SetSpeed", 0.0);
        Vector3 deltaDistance = position - this.transform.position;
        deltaDistance.y = 0;
        if (deltaDistance.magnitude < 0.1)
            return;
        transform.rotation = Quaternion.Slerp(transform.rotation,
                                        Quaternion.LookRotation(deltaDistance),
                                        rotationSpeed * Time.deltaTime);
        this.transform.eulerAngles = new Vector3(0,
                                                this.transform.eulerAngles.y, 0);
    }

}
