/*
 * Each physics step moves the truck sideways by joystick input times areafactor() times 3, with no
 * timestep scaling, and clamps x to plus or minus MaximumRoadPos.
 */
using UnityEngine;

public partial class Truck_runner : MonoBehaviour
{
    [SerializeField] float MaximumRoadPos;
    [SerializeField] VirtualJoystick virtualJoystick;
    float MaxPos;

    void FixedUpdate()
    {
        transform.localPosition = new Vector3(Mathf.Clamp(transform.position.x + virtualJoystick.Horizontal() * areafactor() * 3f, -MaximumRoadPos, MaximumRoadPos), transform.position.y, transform.position.z);
    }
}
