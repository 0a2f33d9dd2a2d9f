using UnityEngine;

/// <summary>
/// The one bullet the cops fire. Cops_Runner moves it to a muzzle and shows it; while shown it
/// flies on along its facing.
/// </summary>
public class BulletController : MonoBehaviour
{
    public static BulletController b;
    public float speed = 60f;

    void Awake()
    {
        b = this;
    }

    void Update()
    {
        if (GetComponent<MeshRenderer>().enabled)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
    }
}
