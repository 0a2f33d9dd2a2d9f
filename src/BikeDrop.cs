/*
 * Moves the player between walking and riding a bike. Entry arrives through Act, which guards
 * against repeated calls with the opened and temp flags and then runs In behind a screen fade; the
 * exit button runs Out the same way. In shows the rider model for the current character, switches
 * camera, controls, audio listener and minimap target to the bike, and hides the player as a child
 * of the bike. Out reverses this, moves the player's "FPS Player" child to the get-out point, and
 * finally deactivates the bike and its enter object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BikeDrop : MonoBehaviour
{
    public Image Crosshire;
    
    public GameObject[] BikeRider;
    public GameObject BikeCamera;
    public GameObject player;
    public Transform getOutPosition;
    public GameObject bikeenter;

    bool opened;
    bool temp;

    public GameObject VehcileControls;
    public GameObject HumanControls;
    public GameObject Vehicle;
    public GameObject character;
    public bl_MiniMap map;
    private float waitTime = 1f;

    void Start()
    {

        BikeCamera.GetComponent<AudioListener>().enabled = false;
        // Without an assigned exit point, one is made as a child at local (3, 2, -3), so it
        // follows the bike's position and turn.
        if (!getOutPosition)
        {
            GameObject go = new GameObject("Get Out Position");
            go.transform.SetParent(transform);
            go.transform.localPosition = new Vector3(3, 2, -3);
            go.transform.localRotation = Quaternion.identity;
            getOutPosition = go.transform;
        }
        VehcileControls.SetActive(false);
    }
    /// <summary>
    /// Clearing both flags here is what lets Act accept the next entry.
    /// </summary>
    public void BikeExitbtn()
    {
        LevelManager.Instance.IsEqipedMode = true;
        GetOut();
        opened = false;
        temp = false;
    }

    /// <summary>
    /// BikeEnter calls this by name through SendMessage. opened stays true until BikeExitbtn clears
    /// it, and temp also holds for waitTime (1 s) after entering.
    /// </summary>
    IEnumerator Act(GameObject fpsplayer)
    { 
        player = fpsplayer;
        if (!opened && !temp)     
        {
            GetIn();
            opened = true;
            temp = true;
            yield return new WaitForSeconds(waitTime);
           temp = false;
        }
    }

    void GetIn()
    {
        Fader.Instance.FadeIn(.2f).StartCoroutine(this, In()).FadeOut(.3f);
        print("show");
    }

    void GetOut()
    {
        Fader.Instance.FadeIn(.2f).StartCoroutine(this, Out()).FadeOut(5);
    }

    private void OnCollisionEnter(Collision other)
    {
    }
  
    private void OnTriggerEnter(Collider col)
    {
    }
    IEnumerator In()
    {
        
        yield return new WaitForSeconds(.3f);
        // CurrentChracter counts from 1, so character 1 shows BikeRider[0].
        BikeRider[GameManager.Instance.CurrentChracter-1].SetActive(true);
       
        BikeCamera.SetActive(true);
        VehcileControls.SetActive(true);
        HumanControls.SetActive(false);

        map.m_Target = gameObject;
        // Parenting the hidden player to the bike carries it along, so Out can unparent it at the
        // bike's current place.
        player.transform.SetParent(transform);
        player.SetActive(false);
        HumanControls.SetActive(false);

        BikeCamera.GetComponent<AudioListener>().enabled = true;
    }

    IEnumerator Out()
    {
        
        yield return new WaitForSeconds(.3f);
      
        VehcileControls.SetActive(false);
        HumanControls.SetActive(true);
        map.m_Target = player.transform.Find("FPS Player").gameObject;
        BikeCamera.SetActive(false);
       
        player.transform.SetParent(null);
        player.transform.Find("FPS Player").position = getOutPosition.position;
        player.transform.Find("FPS Player").eulerAngles = transform.eulerAngles;
        
        player.SetActive(true);
        
        // Human controls come on again after a further 0.5 s, and the rider, the enter object and
        // this bike are switched off last.
        yield return new WaitForSeconds(.5f);
        HumanControls.SetActive(true);
        BikeCamera.GetComponent<AudioListener>().enabled = false;
        BikeRider[GameManager.Instance.CurrentChracter-1].SetActive(false);
        bikeenter.SetActive(false);
        gameObject.SetActive(false);
        
        
    }
}
