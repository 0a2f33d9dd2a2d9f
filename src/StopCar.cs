/*
 * Watches the distance from this object to target. The first time it is under Dis, Player's body
 * is made kinematic and its car controllers are disabled. In helicopter mode, Player is also
 * turned toward target and flush starts being activated every 2 seconds.
 */
using UnityEngine;

public class StopCar : MonoBehaviour
{
    public GameObject target;
    public GameObject Player;
    bool isStop;
    public bool IsCar;
    public bool isHelicopter;
    public GameObject flush;
    public float Dis = 20;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(transform.position, target.transform.position) < Dis && !isStop)
        {
            // isStop ensures the stop runs only on the first frame within range.
            isStop = true;
            if (IsCar)
            {
                Player.GetComponent<Rigidbody>().isKinematic = true;
                Player.GetComponent<RCC_CarControllerV3>().enabled = false;
                Player.GetComponent<RCC_AICarController>().enabled = false;
                
            }
            else if (isHelicopter)
            {
                Player.GetComponent<Rigidbody>().isKinematic = true;
                Player.GetComponent<RCC_CarControllerV3>().enabled = false;
                Player.GetComponent<RCC_AICarController>().enabled = false;
                Player.transform.LookAt(target.transform);
                // Calls ShootGunHelicopter by name, at once and then every 2 seconds.
                InvokeRepeating("ShootGunHelicopter", 0f, 2f);
            }
        }
    }
    void ShootGunHelicopter()
    {
        // Only activates flush, so after the first call it simply stays active.
        flush.SetActive(true);
    }

}
