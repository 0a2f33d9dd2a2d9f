/*
 * Each frame, copies HealthText.healthGui divided by 100 into the health bar fill, and sets Isdead
 * once the bar reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
public class SetPlayerHealth : MonoBehaviour {

    public Image healthbar;
    public HealthText ht;
    public bool Isdead;
    // Use this for initialization
    void Start() {
        ht = FindObjectOfType<HealthText>();
        if (healthbar != null)
        {
            healthbar.fillAmount = 1f;
        }
    }

    // Update is called once per frame
    void Update() {
        if (healthbar != null)
        {
            // Example: healthGui 45 gives a fill amount of 0.45.
            healthbar.fillAmount = ht.healthGui / 100f;
        }
        if (healthbar != null && healthbar.fillAmount <= 0 && !Isdead)
        {
            // Set once; nothing here clears it again.
            Isdead = true;

        }
    }
}
