// Replaces the on-screen joystick asset: horizontal is where the player holds the stick, set by
// the host.
using UnityEngine;

public class VirtualJoystick : MonoBehaviour
{
    public float horizontal;

    public float Horizontal()
    {
        return Mathf.Clamp(horizontal, -1, 1);
    }
}
