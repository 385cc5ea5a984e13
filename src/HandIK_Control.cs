using UnityEngine;

[RequireComponent(typeof(Animator))]
public class HandIK_Control : MonoBehaviour {

	//ACTIVATE OR DEACTIVATE IK STATUS
	[SerializeField] bool _activateIK;

	//IK WEIGHTS
	[SerializeField] float _IKPostionWeight;
	[SerializeField] float _IKRotationWeight; 

	//FOR POINTS ON WHICH IK NEEDS TO BE FIXED
	[SerializeField] Transform RightHand;
	[SerializeField] Transform LeftHand;

	//LOCAL REFERENCE OF ANIMATOR
	private Animator _localAnimator;

	// Use this for initialization
	void Start () {
		_localAnimator = GetComponent<Animator>();
	}

	void OnAnimatorIK(){
		if(_activateIK){
			//SET IK WEIGHTS FOR ROTATAIONS
			_localAnimator.SetIKRotationWeight(AvatarIKGoal.LeftHand,_IKRotationWeight);
			_localAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand,_IKRotationWeight);

			//SET IK WEIGHTS FOR POSITIONS
			_localAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand,_IKPostionWeight);
			_localAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand,_IKPostionWeight);

			//ROTATAION OF TARGET BODY PARTS
			_localAnimator.SetIKRotation(AvatarIKGoal.LeftHand,LeftHand.rotation);
			_localAnimator.SetIKRotation(AvatarIKGoal.RightHand,RightHand.rotation);

			//POSITION OF TARGET BODY PARTS
			_localAnimator.SetIKPosition(AvatarIKGoal.LeftHand,LeftHand.position);
			_localAnimator.SetIKPosition(AvatarIKGoal.RightHand,RightHand.position);
		}
	}
}
