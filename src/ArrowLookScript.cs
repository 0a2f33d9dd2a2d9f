using UnityEngine;

public class ArrowLookScript : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Copies the main camera's facing every frame, so the arrow always points along the view.
        transform.forward = Camera.main.transform.forward;
    }
}
