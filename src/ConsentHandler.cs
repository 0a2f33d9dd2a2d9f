/*
 * Shows a consent dialog, held in the first child of this object, whose buttons open the policy
 * pages or close it. Accepting reloads the saved data into DataHandler and writes it back before
 * hiding the dialog; declining only hides it.
 */
using UnityEngine;

public class ConsentHandler : MonoBehaviour
{
    public string PrivacyPolicyLink;
    public string TermConditionsLink;

    GameObject dilog;
    string TempPrivacyPolicyLink = "http://www.studio.example/privacy-policy.html";

    public void Start()
    {
        // Needs at least one child; GetChild(0) throws otherwise.
        dilog = transform.GetChild(0).gameObject;
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
    }

    public void openPrivacyPolicy()
    {
        Application.OpenURL(PrivacyPolicyLink);
    }

    public void openTermPolicy()
    {
        Application.OpenURL(TermConditionsLink);
    }

    public void Yes()
    {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        SaveLoadManager.SaveDate(DataHandler.Instance.Data);
        dilog.SetActive(false);
    }

    public void No()
    {
        dilog.SetActive(false);
    }
}
