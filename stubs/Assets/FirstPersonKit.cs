// Replaces the first-person shooter kit: the player's hit points and their on-screen value, the
// weapon list and each weapon's ammo.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;

    /// <summary>Lowers the hit points, never under 0, and shows them on the HealthText.</summary>
    public void ApplyDamage(float damage)
    {
        hitPoints = Mathf.Clamp(hitPoints - damage, 0, 100);
        HealthText text = FindObjectOfType<HealthText>();
        if (text) text.healthGui = hitPoints;
    }
}

public class HealthText : MonoBehaviour
{
    public float healthGui = 100;
}

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
}

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
    public int bulletsPerClip = 30;
    public int bulletsLeft;
    public int ammo;
}
