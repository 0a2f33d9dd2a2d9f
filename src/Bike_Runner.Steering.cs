using UnityEngine;

public partial class Bike_Runner
{
    /// <summary>
    /// The share of the road left on the side the joystick points to, from 0 to 1, so steering
    /// eases off toward the edge of the road.
    /// </summary>
    float areafactor()
    {
        float room = MaximumRoadPos - transform.position.x * Mathf.Sign(virtualJoysticks.Horizontal());
        return Mathf.Clamp(room / MaximumRoadPos, 0, 1);
    }
}
