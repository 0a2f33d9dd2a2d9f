/*
 * Pins the character's hands and feet to the four transforms in IKPoints while ikActive is set.
 * Unity calls OnAnimatorIK during the animator's IK pass. The animator reference is only cached in
 * Start, which is why each pass checks it before use.
 */
using UnityEngine;

public class GangstaerAtvAnimation : MonoBehaviour
{
	public bool ikActive = false;

	Animator animator;
	public IKPoint IKPoints;


	/// <summary>
	/// Serializable, so the four targets can be assigned in the inspector, and any of them may be
	/// left empty.
	/// </summary>
	[System.Serializable]
	public class IKPoint
	{
		public Transform rightHand;
		public Transform leftHand;
		public Transform rightFoot;
		public Transform leftFoot;

		
	}

	void Start ()
	{

		animator = GetComponent<Animator>();

	}

	void OnAnimatorIK() {
		/*
		 * We use if (animator) to avoid any nasty possible errors
		
		*/
		if (animator) {
			
			//if the IK is active, set the position and rotation directly to the goal. 
			if (ikActive) {
				
				// A weight of 1 makes each goal fully override the animated pose of that limb.
				animator.SetIKPositionWeight (AvatarIKGoal.RightHand, 1f);
				animator.SetIKRotationWeight (AvatarIKGoal.RightHand, 1f);
				animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, 1f);
				animator.SetIKRotationWeight (AvatarIKGoal.LeftHand, 1f);
				animator.SetIKPositionWeight (AvatarIKGoal.RightFoot, 1f);
				animator.SetIKRotationWeight (AvatarIKGoal.RightFoot, 1f);
				animator.SetIKPositionWeight (AvatarIKGoal.LeftFoot, 1f);
				animator.SetIKRotationWeight (AvatarIKGoal.LeftFoot, 1f);


				// An empty target skips only its own goal; the weights above are still set to 1.
				if (IKPoints.leftHand != null) {
					animator.SetIKPosition (AvatarIKGoal.LeftHand, IKPoints.leftHand.position);
					animator.SetIKRotation (AvatarIKGoal.LeftHand, IKPoints.leftHand.rotation);
				}
				if (IKPoints.rightHand != null) {
					animator.SetIKPosition (AvatarIKGoal.RightHand, IKPoints.rightHand.position);
					animator.SetIKRotation (AvatarIKGoal.RightHand, IKPoints.rightHand.rotation);
				}
				if (IKPoints.rightFoot != null) {
					animator.SetIKPosition (AvatarIKGoal.RightFoot, IKPoints.rightFoot.position);
					animator.SetIKRotation (AvatarIKGoal.RightFoot, IKPoints.rightFoot.rotation);
				}

				if (IKPoints.leftFoot != null) {
					animator.SetIKPosition (AvatarIKGoal.LeftFoot, IKPoints.leftFoot.position);
					animator.SetIKRotation (AvatarIKGoal.LeftFoot, IKPoints.leftFoot.rotation);
				}	


			}
			
			//if the IK is not active, reset the right hand weights
			else {

				animator.SetIKPositionWeight (AvatarIKGoal.RightHand, 0);
				animator.SetIKRotationWeight (AvatarIKGoal.RightHand, 0);

			}
		}
		
	}
}
