using UnityEngine;

/// <summary>
/// Moves the object along the Bezier curve through pathPoints in traveltime seconds, starting from
/// where it stands.
/// </summary>
public class BeizureMove : MonoBehaviour
{
    public Vector3[] pathPoints = new Vector3[3];
    public float traveltime = 1f;
    float elapsed;
    bool moving;

    /// <summary>
    /// (Re)starts the move from the object's current position.
    /// </summary>
    public void Start()
    {
        pathPoints[0] = transform.position;
        elapsed = 0;
        moving = true;
    }

    void Update()
    {
        if (!moving)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp(elapsed / traveltime, 0, 1);
        // De Casteljau: blend neighbouring points until one is left.
        Vector3[] points = (Vector3[])pathPoints.Clone();
        for (int n = points.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                points[i] = points[i] * (1 - t) + points[i + 1] * t;
            }
        }
        transform.position = points[0];
        moving = t < 1;
    }
}
