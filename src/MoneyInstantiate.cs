/*
 * Spawns the money particle one unit above this object; one second later it plays the Player
 * object's AudioSource and destroys itself, leaving the particle behind.
 */
using UnityEngine;

public class MoneyInstantiate : MonoBehaviour
{
    [SerializeField] GameObject moneyPartical;
    AudioSource src;
    void Start()
    {
        src = GameObject.Find("Player").GetComponent<AudioSource>();
        GameObject particals = Instantiate(moneyPartical);
        particals.transform.position = transform.position + Vector3.up; 
        Invoke("playAndDestroy",1f);
    }

    void playAndDestroy()
    {
        src.Play();
        Destroy(gameObject);
    }
}
