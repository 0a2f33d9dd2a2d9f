/*
 * Holds one traffic car for stopTime seconds when something enters the trigger. The coroutine
 * waits frame by frame until a car has reserved the starting lane point. It then disables that
 * car's AI and calls OnAIUpdate(0, 1, 0, false) on its TSSimpleCar. After the wait it enables the
 * AI again and drops the car reference.
 */
using System.Collections;
using UnityEngine;

public class TSEventTriggerSuddenBrake : TSEventTrigger
{
	private WaitForSeconds stopWait;

	public float stopTime = 10f;

	private void OnTriggerEnter()
	{
		if (!isTriggered)
		{
			StartCoroutine(CheckForPointsCarReference());
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The wait object is built once here, so changing stopTime after Awake does not change the
		// delay.
		stopWait = new WaitForSeconds(stopTime);
	}

	public override void InitializeMe()
	{
		spawnCarOnStartingPoint = false;
	}

	private IEnumerator CheckForPointsCarReference()
	{
		// isTriggered is set here and never cleared in this class, so later entries do not start
		// the coroutine again.
		isTriggered = true;
		while (tAI == null)
		{
			if (manager.lanes[startingPoint.lane].points[startingPoint.point].carwhoReserved != null)
			{
				tAI = manager.lanes[startingPoint.lane].points[startingPoint.point].carwhoReserved;
				nav = tAI.GetComponent<TSNavigation>();
				break;
			}
			yield return null;
		}
		DisableCarAI();
		tAI.GetComponent<TSSimpleCar>().OnAIUpdate(0f, 1f, 0f, false);
		yield return stopWait;
		EnableCarAI();
		tAI = null;
	}
}
