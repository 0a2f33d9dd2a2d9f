/*
 * Tracks a helicopter's health and runs its destruction once when health reaches zero. Update sets
 * helicopterDestroy so the sequence happens one time. It then removes the parent vehicle and lets
 * this object fall and explode. Three seconds later, WaitToDestroy lowers the level's objectives
 * and asks LevelManager to check the level.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Characters.FirstPerson;

public class HelicopterHealthScript : MonoBehaviour
{
		public float helicopterHealth=200;
		public GameObject WheelObject;
		private bool helicopterDestroy;
		public float radius = 5.0F;
		public float power = 10.0F;
		public GameObject Explosion;
		public GameObject flush;



		public void ApplyDamadge (float damadge)
		{
				if (!helicopterDestroy) {
						helicopterHealth -= damadge;
				}
				
		}

		void Update ()
		{

				if (helicopterHealth <= 0 && !helicopterDestroy) {

						helicopterDestroy = true;
		
						if (GetComponentInParent<bl_MiniMapItem> () != null) {
								GetComponentInParent<bl_MiniMapItem> ().DestroyItem (true);
						}
						// This 3-second Invoke has to fire before the 4-second Destroy below,
						// because pending Invokes stop with the object.
						Invoke ("WaitToDestroy", 3f);
						GameObject parent = null;
						if (GameManager.Instance.isSimpleMode) {
								parent = GetComponentInParent<RCC_CarControllerV3> ().gameObject;
						} else {
								parent = GetComponentInParent<Rigidbody> ().gameObject;
						}
						// Detaching first keeps this object alive, since destroying a parent
						// destroys its children.
						transform.parent = null;
						Destroy (parent);
						Destroy (gameObject, 4f);
						gameObject.AddComponent<Rigidbody> ();
						gameObject.GetComponent<Rigidbody> ().mass = 500;
						Explosion.SetActive (true);
				}
		}

		public void stratFlush ()
		{
				flush.SetActive (true);
				Invoke ("WaitToDestroyFlush", 0.5f);
		}

		void WaitToDestroy ()
		{
				
				LevelManager.Instance.Objectives--;
				LevelManager.Instance.OnLevelCheck ();
				if (GameManager.Instance.isSimpleMode) {
						GameManager.Instance.CarObjectives--;
				} 
	
		}
		void WaitToDestroyFlush ()
		{
			
				flush.SetActive (false);
		
		}
}
