/*
 * On Awake, copies saved gun unlocks and ammo onto the scene's PlayerWeapons. Weapon slot i takes
 * saved gun i - 1, so weapon slot 0 is left untouched. Limited ammo is split into a clip and a
 * reserve; unlimited ammo gives a full clip and a 1000-round reserve.
 */
using UnityEngine;

public class SetGuns : MonoBehaviour {

    public PlayerWeapons pw;
	// Use this for initialization
	void Awake () {
        Debug.Log(Application.dataPath);
        pw = FindObjectOfType<PlayerWeapons>();
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        // Starts at 1 because weaponOrder index 0 has no saved gun entry.
        for (int i = 1; i <pw.weaponOrder.Length; i++) {
            if (DataHandler.Instance.Data.Guns[i - 1].isUnlock) {
                pw.weaponOrder[i].GetComponent<WeaponBehavior>().haveWeapon = true;
                if (!DataHandler.Instance.Data.isUnlimitedAmmo)
                {
                    // Example: 50 saved rounds with a 30-round clip gives 30 loaded and 20 in
                    // reserve. With 20 saved rounds, all 20 are loaded and the reserve is left
                    // unchanged.
                    if (DataHandler.Instance.Data.Guns[i - 1].Ammo > pw.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsPerClip)
                    {
                        pw.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsLeft = pw.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsPerClip;
                        pw.weaponOrder[i].GetComponent<WeaponBehavior>().ammo = DataHandler.Instance.Data.Guns[i - 1].Ammo - pw.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsPerClip;
                    }
                    else
                    {
                        pw.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsLeft = DataHandler.Instance.Data.Guns[i - 1].Ammo;
                    }
                }
                    else
                    {
                        // Unlimited ammo fills the clip and sets a 1000-round reserve, ignoring
                        // the saved count.
                        pw.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsLeft = pw.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsPerClip;
                        pw.weaponOrder[i].GetComponent<WeaponBehavior>().ammo = 1000;                       
                    }
                        
                }
            }

     
           
          
        }
}
