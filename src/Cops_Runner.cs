/*
 * Moves a cop unit forward at the GameManager's current speed. Within 50 units of the object
 * tagged bppp, it plays the clip for the selected gun type and fires by placing and enabling
 * BulletController.b at the muzzle. The once flag is cleared 4 s after each shot, so it fires at
 * most once every four seconds, and the shot sound is cut after 1 s. Touching the main object or a
 * platform notifies the GameManager and removes this unit.
 */
using UnityEngine;
using DG.Tweening;

public class Cops_Runner : MonoBehaviour
{
    [SerializeField] float speed;
    [SerializeField] GameObject airplanePre, spikePre;
    [SerializeField] AnimationClip run, snipe;
    [SerializeField] Animation gunanimation;
    [SerializeField] AudioSource source;
    private void Start()
    {
        source = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        // speed only mirrors the value for the inspector; the translate calls GetSpeed again.
        speed = GameManager.Instance.GetSpeed();
        transform.Translate(Vector3.forward * Time.deltaTime * GameManager.Instance.GetSpeed());
    }
    [SerializeField] bool once = false;
    void Update()
    {
        // Searched by tag every frame; an object tagged bppp must exist, or this throws.
        if (Vector3.Distance(transform.position, GameObject.FindWithTag("bppp").transform.position) < 50)
        {
            // Gun types 0 and 1 share the firing steps and differ only in clip; any other type
            // plays nothing while in range.
            if (GameManager.Instance.selectedGunType == 0)
            {
                gunanimation.clip = run;
                gunanimation.Play();
                if (!once)
                {
                    // Firing also needs Spawnbullet. Without it the clip still plays and once
                    // stays false, so a shot fires on the first in-range frame after it turns
                    // true.
                    if (GameManager.Instance.Spawnbullet)
                    {
                        source.volume = 0.06f;
                        source.Play();

                        // The muzzle is the first child of the first child of the gun animation
                        // object, and it must carry a ParticleSystem.
                        BulletController.b.transform.position = gunanimation.transform.GetChild(0).GetChild(0).transform.position;
                        gunanimation.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Play();

                        BulletController.b.transform.rotation = gunanimation.transform.GetChild(0).GetChild(0).transform.rotation;
                        BulletController.b.GetComponent<MeshRenderer>().enabled = true;
                        BulletController.b.GetComponent<BoxCollider>().enabled = true;

                        once = true;
                        Invoke("resetOnce", 4f);                       
                        Invoke("stopSound", 1f);
                    }
                }
            }
            if (GameManager.Instance.selectedGunType == 1)
            {
                gunanimation.clip = snipe;
                gunanimation.Play();
                if (!once)
                {
                    if (GameManager.Instance.Spawnbullet)
                    {
                        source.volume = 0.06f;
                        source.Play();

                        BulletController.b.transform.position = gunanimation.transform.GetChild(0).GetChild(0).transform.position;
                        gunanimation.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Play();

                        BulletController.b.transform.rotation = gunanimation.transform.GetChild(0).GetChild(0).transform.rotation;
                        BulletController.b.GetComponent<MeshRenderer>().enabled = true;
                        BulletController.b.GetComponent<BoxCollider>().enabled = true;

                        once = true;
                        Invoke("resetOnce", 4f);
                        Invoke("stopSound", 1f);
                    }
                }
            }
        }
        else
        {
            gunanimation.clip = run;
            // Out of range the run clip loops; inside range, the wrap mode set here is kept.
            gunanimation.wrapMode = WrapMode.Loop;
            gunanimation.Play();
        }
    }
    void resetOnce()
    {
        once = false;
    }

    void stopSound()
    {
        source.Stop();
    }

    void OnTriggerEnter(Collider other)
    {
        // The trigger and collision paths treat main the same way, so either collider setup ends
        // this unit.
        if (other.gameObject.tag == "main")
        {
            GameManager.Instance.NightEffect();
            Destroy(gameObject);
        }
    }
    void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.tag == "blatformtag")
        {
            GameManager.Instance.AirCarCops();
            Destroy(gameObject);
        }
        if (other.gameObject.tag == "main")
        {
            GameManager.Instance.NightEffect();
            Destroy(gameObject);
        }
    }
}
