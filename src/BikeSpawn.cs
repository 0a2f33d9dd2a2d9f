/*
 * Places the level's current bike beside the player and invokes the enter button so the player
 * boards it. Start does this by itself only from level 6 in simple mode, or from level 4
 * otherwise. PlaceVehicle makes a temporary marker at the player's position raised by Height,
 * turned like the player. It tries the right side, then the left, and uses the first side whose
 * line of length dis hits nothing. When both sides are blocked, the bike is not placed.
 */
using UnityEngine.UI;
using UnityEngine;

public class BikeSpawn : MonoBehaviour
{
    public float BikeDistance;

    public float Height;

    RaycastHit HitFarward;

    RaycastHit HitRight;

    RaycastHit HitLeft;
   
    public Button enterbtn;
   
    public void StartSpawn()
    {
        Spawn();
        // onClick.Invoke runs the button's listeners as if it were clicked, whether or not the
        // bike was placed.
        enterbtn.onClick.Invoke();
    }
   
    void Start()
    {
        // In simple mode at level 5 this returns and nothing spawns; outside simple mode, level 4
        // already spawns.
        if (GameManager.Instance.isSimpleMode && GameManager.Instance.CurrentLevel < 6)
        {
            return;
        }
        if (!GameManager.Instance.isSimpleMode && GameManager.Instance.CurrentLevel < 4)
        {
            return;
        }
        Spawn(); enterbtn.onClick.Invoke();
    }
    public void Spawn()
    {
        PlaceVehicle(BikeDistance, Height, LevelManager.Instance.CurrentBike);
    }
    void PlaceVehicle(float dis, float height, GameObject Vehical)
    {
        GameObject t_pos = new GameObject();
        t_pos.transform.position = LevelManager.Instance.PlayerMain.transform.position + Vector3.up * height;
        t_pos.transform.eulerAngles = LevelManager.Instance.PlayerMain.transform.eulerAngles;
        // Each side is checked over the full dis. With dis 4, the bike lands 2 units to the side,
        // 2 up and 3 ahead of the marker.
        if (!Physics.Linecast(t_pos.transform.position, t_pos.transform.position + t_pos.transform.right * dis, out HitRight))
        {
            Vehical.SetActive(true);
            Vehical.transform.position = t_pos.transform.position + t_pos.transform.right * dis / 2 + Vector3.up * 2 + t_pos.transform.forward * 3;
            Vehical.transform.eulerAngles = LevelManager.Instance.PlayerMain.transform.eulerAngles;
            Destroy(t_pos);
        }
        else if (!Physics.Linecast(t_pos.transform.position, t_pos.transform.position + t_pos.transform.right * -dis, out HitLeft))
        {
            Vehical.SetActive(true);
            Vehical.transform.position = t_pos.transform.position + t_pos.transform.right * -dis / 2 + Vector3.up * 2 + t_pos.transform.forward * 3;
            Vehical.transform.eulerAngles = LevelManager.Instance.PlayerMain.transform.eulerAngles;
            Destroy(t_pos);
        }
        else
        {
            // The marker is destroyed on every branch, so each call leaves no extra object behind.
            Destroy(t_pos);
        }

    }
}
