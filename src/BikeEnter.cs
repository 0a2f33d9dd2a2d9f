/*
 * Shows an enter button while this trigger overlaps a collider tagged Bike. Pressing it leaves
 * equipped mode and sends this object's parent to the bike's BikeDrop.Act as the player. It then
 * hides the button and starts a two-second fade out.
 */
using UnityEngine;

public class BikeEnter : MonoBehaviour
{
    public GameObject BikeEnterBtn;
    public Transform Vehicle;

    void Start()
    {
        Vehicle = LevelManager.Instance.CurrentBike.transform;
    }

    public void CarEnter()
    {
        LevelManager.Instance.IsEqipedMode = false;
        // GetComponentInParent finds BikeDrop on the stored vehicle or on one of its ancestors.
        Vehicle.GetComponentInParent<BikeDrop>().gameObject.transform.SendMessage("Act", this.transform.parent.gameObject, SendMessageOptions.DontRequireReceiver);
        BikeEnterBtn.SetActive(false);
        Fader.Instance.FadeOut(2);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Bike"))
        {
            Vehicle = col.gameObject.transform;
            BikeEnterBtn.SetActive(true);
        }

    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Bike"))
        {
            Vehicle = null;
            BikeEnterBtn.SetActive(false);
        }
    }
}
