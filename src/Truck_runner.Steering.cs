using UnityEngine;

public partial class Truck_runner
{
    /// <summary>
    /// The share of the road left on the side the joystick points to, from 0 to 1; MaxPos keeps
    /// that room in road units.
    /// </summary>
    float areafactor()
    {
        MaxPos = MaximumRoadPos - transform.position.x * Mathf.Sign(virtualJoystick.Horizontal());
        return Mathf.Clamp(MaxPos / MaximumRoadPos, 0, 1);
    }
}
