using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player_Camera_Control : MonoBehaviour {

	//PLAYER CAMERA
	[SerializeField] Transform _cameraTransfrom;

	//CAMERA ROTATION RANGE
	[SerializeField] Vector2 _yRotationsRange;
	[SerializeField] Vector2 _xRotationsRange;

	//FOR MAKING CAMERA NORMAL IN SNIPING MODE
	[SerializeField] float _horizontalAxisSnippingMode;
	[SerializeField] float _verticalAxisSnippingMode;

	//DEFAULT INPUT SPEED OF THE CAMERA
	[SerializeField] float _xInputSpeed;
	[SerializeField] float _yInputSpeed;

	//CHARCTER ROTATIONAL DAMPING WHILE TURNING CHARACTER
	[SerializeField] float _rotationalDamping;


	//ROTATIONAL AXIS
	private float _x;
	private float _y;

	//HOLD NEW ROTAIONS
	private Quaternion _localXRotation;
	private Quaternion _localYRotation;



	// Use this for initialization
	void Start () {
		_x = Mathf.DeltaAngle(0,transform.eulerAngles.y);
		_y = Mathf.DeltaAngle(0,_cameraTransfrom.localEulerAngles.x);

	}
	
	// Update is called once per frame
	void Update () {
		//ASSIGN INPUTS IF THE GUN SHOOTING MODE IS NOT ACTIVATED
		if(! GunController._shootingMode){
			_x +=TouchZone._touchPointer["Mouse X"]*_xInputSpeed;
			_y-=TouchZone._touchPointer["Mouse Y"]*_yInputSpeed;
		}else{//NOW ASSIGN THE ASSISTED SPEED FOR SNIPING MODE INPUT
			_x +=TouchZone._touchPointer["Mouse X"]*_horizontalAxisSnippingMode;
			_y-=TouchZone._touchPointer["Mouse Y"]*_verticalAxisSnippingMode;
		}
		//CLAMPINGL
		_x = localClamping(_x,_xRotationsRange.x,_xRotationsRange.y);
		_y = localClamping(_y,_yRotationsRange.x,_yRotationsRange.y);

		//ASSIGN ROTATAIONS
		_localXRotation = Quaternion.Euler(0,_x,0);
		_localYRotation = Quaternion.Euler(_y,0,0);

		//ASSIGN ROTATAION ALONG Y AXIS ACCORDING TO THE ROTAION OF CAMERA AROUND X AXIS
		_cameraTransfrom.localRotation = Quaternion.Slerp(_cameraTransfrom.localRotation,_localYRotation,Time.deltaTime*_rotationalDamping);
		transform.rotation = Quaternion.Slerp(transform.rotation,_localXRotation,Time.deltaTime*_rotationalDamping);
	}

	float localClamping(float _currentValue,float _minValue,float _maxValue){
		if(_currentValue<-360){
			_currentValue+=360;
		}
		if(_currentValue>360){
			_currentValue-=360;
		}
		return Mathf.Clamp(_currentValue,_minValue,_maxValue);
	}

	public Vector2 _setPlayerCameraLimitations{
		set{_xRotationsRange = value;}
	}
}
