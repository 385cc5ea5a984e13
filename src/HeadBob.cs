using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class HeadBob : MonoBehaviour {

	//NORMAL SPEED
	[SerializeField] float _headBobSpeedWalking;
	[SerializeField] float _headBobSpeedRunning;
	
	//X AND Y AXIS SPEED
	[SerializeField] float _headBobAmmountX;
	[SerializeField] float _headBobAmmountY;
	
	
	//SOUND RELATED VARIABLES
	[SerializeField] float _singleFootStepLength;
	[SerializeField] float _footStepSoundTarget;
	[SerializeField] float _walkingFootStepSoundSpeed;
	[SerializeField] float _runningFootStepSoundSpeed;
	[SerializeField] AudioClip[] _footStepsSound;
	
	//CONTROL VARIABLES
	private float _headBobStepCounter=0f;
	private float _localFootStepCounter=0f;
	
	//LAST CHARACTER POSITION
	private Vector3 _localLastPosition;
	private FPSController _localFPSController;
	
	//AUDIO SOURCE
	private AudioSource _localAudioSource;
	
	//FOR PLAYING SOUND
	private IEnumerator<AudioClip> _localNumerator;
	
	//CHECKS IF PLAYER IS GROUNDED
	private bool getGroundedState{
		get{return _localFPSController.grounded;}
	}
	//CHECKS IF PLAYER IS WALKING ON RUNNING STATE
	private bool getWalkingState{
		get{
			return _localFPSController.getWalkingStatus;
		}
	}// Use this for initialization
	void Start () {
		_localFPSController = transform.parent.GetComponent<FPSController>();
		_localLastPosition = transform.parent.position;
		_localAudioSource = GetComponent<AudioSource>();
		_localNumerator = _localSoundNumerator();
		_localNumerator.MoveNext();
	}
	
	// Update is called once per frame
	void Update () {
		//CHECK AXIS FOR INPUT
		if(CrossPlatformInputManager.GetAxis("Horizontal")!=0 || CrossPlatformInputManager.GetAxis("Vertical")!=0){
			//FOR FOOT STEPS SOUND
			if(getGroundedState){
				processFootSteps();
			}
		}
	}
	void LateUpdate(){
		if(getGroundedState){
			_headBobStepCounter+= Vector3.Distance(_localLastPosition,transform.parent.position)*(getWalkingState?_headBobSpeedRunning:_headBobSpeedWalking);
		}
		//ASSIGN POSITION FOR CAMERA HEADBOB ALONG X-AXIS
		transform.localPosition = new Vector3(Mathf.Sin(_headBobStepCounter)*_headBobAmmountX,transform.localPosition.y,transform.localPosition.z);
		transform.localPosition = new Vector3(transform.localPosition.x,Mathf.Cos(_headBobStepCounter*2)*_headBobAmmountY*-1,transform.localPosition.z);
		_localLastPosition = transform.parent.position;
	}
	
	//FOR SETTING THE FOOT STEP SPEED FOR SOUND
	void processFootSteps(){
		_localFootStepCounter+= (_singleFootStepLength*(getWalkingState?_runningFootStepSoundSpeed:_walkingFootStepSoundSpeed))*Time.deltaTime;
		if(_localFootStepCounter>=_footStepSoundTarget){
			_localAudioSource.PlayOneShot(_localNumerator.Current);
			_localNumerator.MoveNext();
			_localFootStepCounter=0f;
		}
	}

	//MAIN FOOD STEP SOUND FUNCTION
	private IEnumerator<AudioClip> _localSoundNumerator(){
		//CHECK AUDIO ARRAY
		if(_footStepsSound.Length<1){
			yield break;
		}else{
			int _localIndex=0;
			int _localDirection=1;
			while(true){
				yield return _footStepsSound[_localIndex];
				//CHECK UPPER LIMIT
				if(_localIndex>=_footStepsSound.Length-1){
					_localDirection=-1;
				}else if(_localIndex<=0){
					//CHECKS LOWER LIMIT
					_localDirection = 1;
				}
				//NOW INCREMENT THE INDEX ACCORDINGLY
				_localIndex=Mathf.Clamp(_localIndex+_localDirection,0,_footStepsSound.Length-1);
			}
		}
	}
}
