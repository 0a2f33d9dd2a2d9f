/*
 * Takes the first Image in its own object or its children, and destroys its own object five
 * seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RevealTiles : MonoBehaviour {

	public Sprite[] ItemIcon;
	public Image icon;

	void Start () {
        icon = GetComponentInChildren<Image>();

        StartCoroutine(Reveal());
	}
	
    IEnumerator Reveal()
    {
        yield return new WaitForSeconds(5);
        byeTile();
    }

    void byeTile()
    {
        Destroy(gameObject);
    }
}
