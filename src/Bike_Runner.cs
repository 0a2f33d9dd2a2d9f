/*
 * Drives the player's bike along the road. Four seconds after Awake it gives the Rigidbody a fixed
 * forward velocity. Each physics step, joystick input slides the bike sideways inside a clamped
 * road width and turns the model toward the steer. The wheel meshes start spinning half a second
 * after Awake. Hitting an obstacle tag ends the game unless the SingleBonus preference is set, and
 * hitting an opptag object also sends that object onto a new path beside the bike.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public partial class Bike_Runner : MonoBehaviour
{
    [SerializeField] VirtualJoystick virtualJoysticks;
    /// <summary>
    /// steeringSpeed is replaced in Awake and bikeSpeed in Engine, both from the selected bike
    /// type. MaximumRoadPos keeps its inspector value and bounds x to [-MaximumRoadPos,
    /// MaximumRoadPos].
    /// </summary>
    [SerializeField] float steeringSpeed, MaximumRoadPos, bikeSpeed;
    [SerializeField] GameObject LeftWheel, RightWheel, LeftWheel1, RightWheel1;
    [SerializeField] GameObject particelLeft, particelRight;
    Vector3 pos;
    /// <summary>
    /// Set by delay() 0.5 s after Awake; FixedUpdate spins the wheels only once it is true.
    /// </summary>
    bool rotate;
    void Awake()
    {
        // Both coroutines run independently: delay sets rotate after 0.5 s, and Engine sets the
        // velocity after 4 s.
        StartCoroutine(Engine());
        particelLeft.SetActive(false);
        particelRight.SetActive(false);
        steeringSpeed = GameManager.Instance.SteeringSpeed(GameManager.Instance.selectedBikeType);
        StartCoroutine(delay());
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.5f);
        rotate = true;
    }

    void FixedUpdate()
    {
        // Sideways step = Horizontal() * areafactor() * deltaTime * steeringSpeed. For example,
        // input 0.5, factor 1, a 0.02 s step and steeringSpeed 10 move x from 2 to 2.1; the clamp
        // stops it at the road edge. y and z are copied unchanged, so the Rigidbody's forward
        // motion is kept.
        pos = new Vector3(Mathf.Clamp(transform.position.x + virtualJoysticks.Horizontal() * areafactor() * Time.deltaTime * steeringSpeed, -MaximumRoadPos, MaximumRoadPos), transform.position.y, transform.position.z);
        transform.position = pos;

        // Yaw is set, not added: full input with factor 1 gives 11 degrees, and releasing the
        // stick snaps it back to 0.
        transform.localEulerAngles = new Vector3(0, virtualJoysticks.Horizontal() * areafactor() * 11f, 0);

        if (rotate)
        {
            print("rotate");
            // 500 degrees per second about local x; inside FixedUpdate, Time.deltaTime returns the
            // fixed timestep.
            LeftWheel.transform.Rotate(Time.deltaTime * 500f, 0, 0);
            RightWheel.transform.Rotate(Time.deltaTime * 500f, 0, 0);
            LeftWheel1.transform.Rotate(Time.deltaTime * 500f, 0, 0);
            RightWheel1.transform.Rotate(Time.deltaTime * 500f, 0, 0);
        }
    }

    public void resetcars()
    {

    }

    IEnumerator Engine()
    {
        yield return new WaitForSeconds(4);
        bikeSpeed = GameManager.Instance.BikeSpeed(GameManager.Instance.selectedBikeType);
        // The velocity is set once here and not reapplied later.
        gameObject.GetComponent<Rigidbody>().velocity = transform.forward * bikeSpeed;
    }

    void OnCollisionEnter(Collision other)
    {
        // Each tag is checked on its own. A nonzero SingleBonus in PlayerPrefs (default 0) stops
        // every one of these collisions from ending the game.
        if (other.gameObject.tag == "airplanetag")
        {
            if (PlayerPrefs.GetInt("SingleBonus", 0) == 0)
            {
                GameManager.Instance.gameOver();
            }
        }
        if (other.gameObject.tag == "opptag")
        {
            if (PlayerPrefs.GetInt("SingleBonus", 0) == 0)
            {
                GameManager.Instance.gameOver();
            }

            // This local array hides the pos field for the rest of the method. It holds three end
            // points at the bike's y and z, offset 10 right, 5 left or 10 left. Random.Range with
            // int bounds picks index 0, 1 or 2.
            Vector3[] pos = new Vector3[3];
            pos[0] = new Vector3(transform.position.x + 10, transform.position.y, transform.position.z);
            pos[1] = new Vector3(transform.position.x - 5, transform.position.y, transform.position.z);
            pos[2] = new Vector3(transform.position.x - 10, transform.position.y, transform.position.z);

            // The hit object must carry a BeizureMove component; its pathPoints[2] and traveltime
            // are replaced before its Start() is called again.
            other.transform.GetComponent<BeizureMove>().pathPoints[2] = pos[Random.Range(0, 3)];
            other.transform.GetComponent<BeizureMove>().traveltime = 2.5f;
            other.transform.GetComponent<BeizureMove>().Start();
        }

        if (other.gameObject.tag == "opp1tag")
        {
            if (PlayerPrefs.GetInt("SingleBonus", 0) == 0)
            {
                GameManager.Instance.gameOver();
            }
        }
        if (other.gameObject.tag == "oppHelicoptertag")
        {
            if (PlayerPrefs.GetInt("SingleBonus", 0) == 0)
            {
                GameManager.Instance.gameOver();
            }
        }
        if (other.gameObject.tag == "oppbar")
        {
            if (PlayerPrefs.GetInt("SingleBonus", 0) == 0)
            {
                GameManager.Instance.gameOver();
            }
        }
    }
}
