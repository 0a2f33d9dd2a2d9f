/*
 * Loads the saved data into the shared DataHandler, waits half a second, then grows a fill bar
 * through a repeating invoke and loads build scene 1 once the bar is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AssetsLoadingScript: MonoBehaviour
{
    public Image FillBar;
    // Start is called before the first frame update
    void Start()
    {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        StartCoroutine(Start_Disclaimer());
    }
    public void StartDisclaimer()
    {
        StartCoroutine(Start_Disclaimer());
    }
    IEnumerator Start_Disclaimer()
    {
        yield return new WaitForSeconds(0.5f);
        StartLoading();
    }
    public void StartLoading()
    {
        InvokeRepeating("barset", 0.01f, 0.01f);
    }

    public void barset()
    {
        // Each 0.01 s tick adds 0.0015, and fillAmount stops at 1, so about 667 ticks bring the
        // bar from 0 to full.
        FillBar.fillAmount += 0.0015f;
        if (FillBar.fillAmount >= 1)
        {
            SceneManager.LoadScene(1);

        }
    }
}
