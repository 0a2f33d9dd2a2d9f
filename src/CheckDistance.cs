/*
 * Checks how close an enemy vehicle is to its target and ends the chase once that distance drops
 * below Dis. Update measures to the bike while it is active, otherwise to Player, and on bus
 * levels to Bus. In simple mode a hit calls ChaseComplete; in the other mode it only sets
 * helicopterChase. ChaseComplete runs once, fades the screen and starts Out, which stops the
 * vehicle and shows its gangsters. Helicopter objects fire ShootGunHelicopter every two seconds,
 * and it only shoots while helicopterChase is set.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;
public class CheckDistance : MonoBehaviour
{
		public EnemyVehicalType m_VehicalType;
		public float Dis = 20f;
		public Transform Player;
		public Transform PlayerBike;
		public GameObject Gangsters;
		public GameObject HelicopterGun;
		public bool isbusLevel , isHelicopter;
		public GameObject Bus;
		public GameObject Biker;
		public GameObject Helecopter;
		public bool helicopterChase;
		/// <summary>
		/// This latch stops ChaseComplete from running twice, since Update calls it every frame
		/// while the target stays in range.
		/// </summary>
		private bool isout;
		void Start ()
		{



	
				// This reads the bike that LevelManager kept in its Awake, so that Awake must run
				// before this Start.
				PlayerBike = LevelManager.Instance.CurrentBike.transform;	
			
				if (isHelicopter) {
						InvokeRepeating ("ShootGunHelicopter", 0f, 2f);
				} else {
						// Out reads Gangsters for GreenCar and ATV vehicles, so those need a child
						// named Gangsters. Helicopters skip the lookup.
						Gangsters = transform.Find ("Gangsters").gameObject;
				}
		}

		void Update ()
		{

				if (m_VehicalType == EnemyVehicalType.Helecopter && helicopterChase) {	
						if (PlayerBike.gameObject.activeSelf) {
								Helecopter.transform.LookAt (PlayerBike);
						} else {
								Helecopter.transform.LookAt (Player);
						}	
				}

				if (!isbusLevel) {
						if (PlayerBike.gameObject.activeSelf) {
								if (Vector3.Distance (gameObject.transform.position, PlayerBike.position) < Dis) {
										if (GameManager.Instance.isSimpleMode) {
												ChaseComplete ();
										} else {
												helicopterChase = true;
										}
								}
						} else {
								if (Vector3.Distance (gameObject.transform.position, Player.position) < Dis) {
										if (GameManager.Instance.isSimpleMode) {
												ChaseComplete ();
										} else {
												helicopterChase = true;
										}
								}
						}
				} else {
						// Bus levels always complete the chase on proximity, whichever mode is on.
						if (Vector3.Distance (gameObject.transform.position, Bus.transform.position) < Dis) {
								ChaseComplete ();
						}
				}

		}
	
		public void ChaseComplete ()
		{
				if (!isout) {
						isout = true;
						Fader.Instance.FadeIn (0.2f).StartCoroutine (this, Out ()).FadeOut (5);	
						if (!LevelManager.Instance.IsEqipedMode) {
								LevelManager.Instance.arrow.SetActive (true);
								LevelManager.Instance.playerInstruction.SetActive (true);
						}
				}
		}
		IEnumerator Out ()
		{
				yield return new WaitForSeconds (0.1f);
			
				if (isbusLevel) {
						Bus.GetComponent<Rigidbody> ().isKinematic = true;	
						Bus.GetComponent<RCC_CarControllerV3> ().enabled = false;
						Bus.GetComponent<RCC_AICarController> ().enabled = false;
				} else {	
						// Disabling both controllers and making the body kinematic leaves the
						// vehicle frozen where it stands. Its minimap marker is then removed.
						GetComponent<RCC_AICarController> ().enabled = false;
						GetComponent<RCC_CarControllerV3> ().enabled = false;
						GetComponent<Rigidbody> ().isKinematic = true;
						GetComponent<bl_MiniMapItem> ().DestroyItem (true);
				}

				if (m_VehicalType == EnemyVehicalType.GreenCar) {	
						for (int i=0; i<Gangsters.transform.childCount; i++) {	
								Gangsters.transform.GetChild (i).gameObject.SetActive (true);
						}
				} else if (m_VehicalType == EnemyVehicalType.ATV) {	
						for (int i=0; i<Gangsters.transform.childCount; i++) {	
								Biker.SetActive (false);
								Gangsters.transform.GetChild (i).gameObject.SetActive (true);
						}
				} else if (m_VehicalType == EnemyVehicalType.Helecopter) {	
						if (PlayerBike.gameObject.activeSelf) {
								helicopterChase = true;
						} 
				}




		}

		void ShootGunHelicopter ()
		{
				if (GameManager.Instance.GameStatus == "Loose") {
						CancelInvoke ("ShootGunHelicopter");
				}
				if (!helicopterChase) {
						return;
				}
				RaycastHit hit;
				Vector3 target = Player.transform.position;
				// The integer overload excludes its upper bound, so num is 1 or 2 and a shot needs
				// num to be 2, about one call in two.
				int num = Random.Range (1, 3);

				// The ray reaches up to 150 units toward Player's position. Only a collider tagged
				// Player takes damage: 8 for character 1, 5 for character 2, and none for other
				// values.
				if (Physics.Raycast (HelicopterGun.transform.position, (target - HelicopterGun.transform.position).normalized, out hit, 150) && num == 2) {
						Debug.DrawLine (HelicopterGun.transform.position, (target - HelicopterGun.transform.position).normalized * 100, Color.yellow);
						Debug.Log (hit.transform.name + "------->>>>>>>> Player name");	
						if (hit.transform.tag == "Player") {
								Debug.Log ("Hit the Player---->>>>>" + num);
								if (GameManager.Instance.CurrentChracter == 1) {
										hit.collider.gameObject.GetComponent<FPSPlayer> ().ApplyDamage (8);
								} else if (GameManager.Instance.CurrentChracter == 2) {
										hit.collider.gameObject.GetComponent<FPSPlayer> ().ApplyDamage (5);
								}
						}
				
						// The flash shows whenever the ray hits anything and num is 2, whatever
						// the hit object is.
						GetComponentInChildren<HelicopterHealthScript> ().stratFlush ();
				}
		}
}

[System.Serializable]
public class carsset
{
		public GameObject car;
		public int carobjectives;
}
