// Replaces the traffic-system asset: lanes of points that cars reserve, traffic cars driven by
// their AI, and the event-trigger base that takes a car's AI away and gives it back.
using UnityEngine;

public class TSMainManager : MonoBehaviour
{
    public TSLaneInfo[] lanes;
}

[System.Serializable]
public class TSLaneInfo
{
    public TSPoints[] points;
}

[System.Serializable]
public class TSPoints
{
    /// <summary>The car that holds this point, or null.</summary>
    public TSTrafficAI carwhoReserved;
}

[System.Serializable]
public class TSLanePoint
{
    public int lane;
    public int point;
}

public class TSNavigation : MonoBehaviour { }

/// <summary>Drives its car ahead at full throttle while enabled.</summary>
public class TSTrafficAI : MonoBehaviour
{
    void FixedUpdate()
    {
        GetComponent<TSSimpleCar>().OnAIUpdate(0f, 0f, 1f, false);
    }
}

public class TSSimpleCar : MonoBehaviour
{
    public float maxSpeed = 10;
    public float acceleration = 5;
    public float speed;
    float steering, brake, throttle;
    bool reverse;

    public void OnAIUpdate(float steering, float brake, float throttle, bool reverse)
    {
        this.steering = steering;
        this.brake = brake;
        this.throttle = throttle;
        this.reverse = reverse;
    }

    void FixedUpdate()
    {
        speed = Mathf.Clamp(speed + (throttle - brake) * acceleration * Time.deltaTime, 0, maxSpeed);
        transform.Rotate(0, steering * 45 * Time.deltaTime, 0);
        transform.Translate(Vector3.forward * speed * Time.deltaTime * (reverse ? -1 : 1));
    }
}

public class TSEventTrigger : MonoBehaviour
{
    public bool isTriggered;
    public bool spawnCarOnStartingPoint = true;
    public TSLanePoint startingPoint = new TSLanePoint();
    public TSMainManager manager;
    public TSTrafficAI tAI;
    public TSNavigation nav;

    public virtual void Awake()
    {
        manager = FindObjectOfType<TSMainManager>();
        InitializeMe();
    }

    public virtual void InitializeMe() { }

    public void DisableCarAI()
    {
        tAI.enabled = false;
        if (nav) nav.enabled = false;
    }

    public void EnableCarAI()
    {
        tAI.enabled = true;
        if (nav) nav.enabled = true;
    }
}
