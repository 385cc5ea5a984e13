using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class GunLocalBob : MonoBehaviour {

	//FOR DIFFERENET STATES
	[SerializeField] float _bobSpeedIdle;
	[SerializeField] float _bobSpeedWalking;
	[SerializeField] float _bobSpeedRunning;
	[SerializeField] float _bobSpeedJumping;

	//FOR BOB SMOOTHING
	[SerializeField] float _bobSmoothing;
	[SerializeField] float _bobJumpSmoothing;

	//LOCAL REFERENCES OF FPS CHARACTER

	private FPSController _localFPSController;

	//DEFAULT POSITION OF GUN WITH RESPECT TO MAIN CAMERA AND WEAPON CAMERA
	private Vector3 _localMidPoint;

	//LOCAL INPUT CURVE
	private float _localInputCurve=0f;
	private float _localBobingSpeed;

	//CHECKS IF PLAYER IS GROUNDED
	private bool groundedState {
		get{return _localFPSController.grounded;}
	}

	//CHECKS IF PLAYER IS WALKING OR RUNNING
	private bool walkingStatus{
		get{return _localFPSController.getWalkingStatus;}
	}

	// Use this for initialization
	void Start () {
		_localFPSController = GameObject.FindGameObjectWithTag("Player").GetComponent<FPSController>();
		_localMidPoint = transform.localPosition;
	}

	void FixedUpdate(){
		weaponBobbing();
	}


	void weaponBobbing(){
		float _horizontalPos=0f;
		float _verticalPos=0f;
		Vector3 _localEndPosition=Vector3.zero;
		Vector3 _localJumpingPosition=_localMidPoint;

		//GETTING RAW VALUES FROM GENERATED CURVES FOR BOB SPEED
		_horizontalPos = Mathf.Sin(_localInputCurve*2);
		_verticalPos = Mathf.Sin(_localInputCurve);


		//INCREMENTING BOB SPEED
		_localInputCurve+= _localBobingSpeed;

		//WRAPPING THE INPUT CURVE
		if(_localInputCurve>(Mathf.PI*2)){
			_localInputCurve-=(Mathf.PI*2);
		}
		//1.)IF A BOB SPEED ACHIEVED
		if(_horizontalPos != 0){
			float _x = _verticalPos*_localBobingSpeed;
			float _y = _horizontalPos*_localBobingSpeed;

			//NOW ASSIGN VALUES TO FOR PER FRAME CALCUALTION OF FINAL POSITION SIMULATING WAVES
			if(groundedState){
				_localEndPosition = new Vector3(_localMidPoint.x+_x,_localMidPoint.y+_y,_localMidPoint.z);
			}else{
				_localJumpingPosition = new Vector3(_localMidPoint.x,_localMidPoint.y+_y,_localMidPoint.z);
			}
		}else{
			_localEndPosition = _localMidPoint;
		}

		//NOW ADD FORCE TO THE GUN TRANSFORM
		if(groundedState){
			//CHECK USER'S INPUT
			if(CrossPlatformInputManager.GetAxis("Vertical")!=0 || CrossPlatformInputManager.GetAxis("Horizontal")!=0){
				_localBobingSpeed = walkingStatus?_bobSpeedRunning:_bobSpeedWalking;
			}else{
				_localBobingSpeed = _bobSpeedIdle;
			}
			transform.localPosition = Vector3.Lerp(transform.localPosition,_localEndPosition,Time.deltaTime*_bobSmoothing);
		}else{
			_localBobingSpeed = _bobSpeedJumping;
			transform.localPosition = Vector3.Lerp(transform.localPosition,_localJumpingPosition,Time.deltaTime*_bobJumpSmoothing);
		}
	}
}
