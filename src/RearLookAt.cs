/*
 * Each frame rotates this object to face along its local offset from target plus position.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour
{
    public Transform target;
    public Vector3 position;
    void Update()
    {
        var offset = transform.localPosition - target.localPosition;
        transform.localRotation = Quaternion.LookRotation(offset + position);
    }
}
