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
        Invoke("notdestroy",1f);
    }

    void notdestroy()
    {
        src.Play();
        Destroy(gameObject);
    }
}
