/*
 * Forwards a bike-exit button press to the current bike's BikeDrop component.
 */
using UnityEngine;

public class SetBike : MonoBehaviour
{
    public void Bikeexit()
    {
        LevelManager.Instance.CurrentBike.GetComponent<BikeDrop>().BikeExitbtn();
    }
}
