using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Animation))]
public class GunController : MonoBehaviour {

	//CLASSES FOR GUN PROPERTIES
	[System.Serializable]
	public class AnimationProperties{
		
		//ANIMATION CLIPS
		public string[] _animationList;
		
		//ANIMATION SPEED
		public float _animationSpeed;
	}
	[System.Serializable]
	public class AimingProperties{
		
		//DEFAULT GUN POISITON
		public Vector3 _defaultPosition;
		
		//AIMING POISITON
		public Vector3 _aimingPosition;
		
		//AIMING SMOOTHING
		public float _aimInSmoothing;
		public float _aimOutSmoothing;
		
		//FOR AIMING STATUS
		public bool _aimMode;
	}
	[System.Serializable]
	public class ShootingFX{
		//MUZZLE PARTICLES
		public ParticleSystem _shootingSystem;
		
		//PHYSICAL LIGHT
		public GameObject _physicalLight;
	}
	[System.Serializable]
	public class ShootingClips{
		
		//SHOOTING CLIP
		public AudioClip _shootingClip;
		
		//CLIP FOR RELOADING
		public AudioClip _reloadingClip;
		
		//WEAPON CHANGING SOUND
		public AudioClip _weaponChangeClip;
		
		//AIMIN CLIP
		public AudioClip _aimingMode;
		
		//EMPTY CLIP
		public AudioClip _emptyGun;
	}
	[System.Serializable]
	public class ShootingProperties{
		
		//TOTAL AMMO COUNT
		public int _ammoCount;
		
		//PER CLIP AMMO COUNT
		public int _ammoPerClip;
		
		//PRESENT AMMOUNT OF BULLET IN THE GUN
		public int _currentClipCount;
		
		//FOR CHECKING THE RELOADING STATUS
		public bool _autoReloading=true;
		
		//FOR EXTERNALLY CHANGING AMMO STATUS
		public UnityEngine.UI.Text _ammountCountText;
		
		//GUN MASK
		public LayerMask _localLayerMask;
	}
	[System.Serializable]
	public class GunMode{
		//FOR MANAGING THE GUN SHOOTING INTERVAL
		public float _shootingInterval;	//FOR GUN INTERVAL
		public float _increment;	//FOR INCREMENT OF PER FRAME SHOOTING
	}
	[System.Serializable]
	public class SniperScopeProperties{
		
		//WEAPON CAMERA
		public Camera _weaponCamera;
		
		//MAIN CAMERA
		public Camera _mainCamera;
		
		//SCOPE PROPERTIES
		public GUITexture _scopeTexture;
		public float _textureFadeInAmmount;
		public float _textureFadeOutAmmount;
		public float _textureTransitionSpeed;
		public float _textureTransitionOutSpeed;
		
		//ZOOMING SPEED
		public float _zoomInSmoothing;
		
		//FIELD OF VIEW VALUES
		public float _fieldOfViewNormal;	
		public float _zoomFieldOfView;
		
		//SET LAYER MASKS
		public LayerMask _defaultWeaponCameraLayerMask;	//DEFAUL LAYER MASK OF THE WEAPON CAMERA
		public LayerMask _targetLayerMask;		//TARGET LAYER MASK TO BE SET ON CAMERA
		
		//DISTANCES
		public float _gunHiddingDistance;		//DISTANCE OF FIELD OF VIEW WHERE WEAPON CAMERA LAYER MASK SHOULD BE CHANGED
		public float _gunVisibilityDistance;		//DISTANCE OF FIELD OF VIEW WHERE DEFAULT WEAPON CAMERA LAYER MASK SHOULD BE RESTORED
		
		//CROSS HAIR OF FPS SHOOTER
		public GUITexture _simpleCrossHair;
		
		//FUNCTION TO SET SNIPER SCOPE CLASS PARAMETERS
		public void setSniperScopeProperties(Camera _weaponCamera,Camera _mainCamera,GUITexture _scopeTexture,GUITexture _crossHair){
			
			this._weaponCamera=_weaponCamera; this._mainCamera=_mainCamera; this._scopeTexture=_scopeTexture;
			this._simpleCrossHair=_crossHair;
			
			//SAVE THE DEFAULT CULLING MASK OF THE WEAPON CAMERA
			this._defaultWeaponCameraLayerMask = this._weaponCamera.cullingMask;
		}
	}
	[System.Serializable]
	public class SimpleScopeProperties{
		//DEFAULT FIELD OF VIEW
		public float _defaultFieldOfView = 58f;
		public float _zoomedFieldOfView = 26f;
	}

	//WEAPON TYPE
	public enum Weapon_Type{
		Gun,
		Rifle,
		Sniper
	}

	//ENUM FOR ANIAMATION LIST OF GUN ANIMATION
	public enum Animation_Type{
		Shoot,Reload,TakeIn,TakeOut
	}

	//ENUM FOR GUN MODE
	public enum Shooting_Mode{
		Auto,Single
	}

	//ENUM FOR GUN LOADEING
	public enum Loading_Mode{
		Preload,PostLoad
	}

	//GUN ANIMATION PROPERTIES
	[SerializeField] AnimationProperties _localAnimationProperties = new AnimationProperties();
	
	//FOR PLAY AUDIO CLIPS
	[SerializeField] ShootingClips _localShootingClips = new ShootingClips();
	
	//FOR PROPERTIES OF GUN SHOOTING
	[SerializeField] AimingProperties _localAimingProperties = new AimingProperties();
	
	//FOR SHOOTING PROPERTIES
	[SerializeField] ShootingFX _localShootingFx = new ShootingFX();
	
	//GUN SHOOTINF RELATED PROPERTIES
	[SerializeField] ShootingProperties _localShootingProperties = new ShootingProperties();
	
	//GUN MODE PROPERTIES FOR AUTO GUN ONLY
	[SerializeField] GunMode _autoGunProperties= new GunMode();

	//WEAPON TYPE //=============================================
	[SerializeField] Weapon_Type _gunType;

	//SCOPE PROPERTIES FOR SNIPER CLASS //=================
	[SerializeField] SniperScopeProperties _localSniperScopeProperties= new SniperScopeProperties();

	//SIMPLE SCOPE PROPETIES OF NORMAL SHOOTER //=================
	[SerializeField] SimpleScopeProperties _localScopeProperties = new SimpleScopeProperties();

	//SHOOTING MODE CONTROL VARIABLES
	[SerializeField] Shooting_Mode _gunMode;
	
	//FOR SHOOTING MODES
	public static bool _shootingMode=false;

	//PRELOAD WAIT TIME
	[SerializeField] float _preloadTime;

	//LOAD MODE THE GUN //=============================================
	[SerializeField] Loading_Mode _loadingMode;

	//STORE HIT POSITION
	private Vector3 _hitPosition=Vector3.zero;

	//ANIMATION COMPONENT
	private Animation _localAnimationComponent;

	//LOCAL AUDIO SOURCE
	private AudioSource _localAudioSource;

	//FOR CHECKING AIMING STATUS
	private bool _localAimProcessing;

	//FOR CHECKING RELOADING
	private bool _reloading;
	private bool _weaponActive = true;
	
	//RAY 
	private Ray _localRay;
	private RaycastHit _localHit;

	//MAIN CAMERA
	private Camera _mainCamera;

	//CENTRAL MIND
	private CentralMind _localCentralMind ;
	private bool _localAlertStatus;

	//CURRENT AND NEXT GUN REFERENCES
	[SerializeField] GameObject _currentGun;
	[SerializeField] GameObject _nextGun;

	//FOR TAKE IN TAKE OUT MECHANICS
	[SerializeField] float _gunEnableTime;
	[SerializeField] float _gunDisableTime;

	//FOR BULLET POOLING
	private Pools _localPools;

	//SHOOTING POSITION
	private Transform _shootingPosition;

	//FOR CONTROLLING THE GUN SHOOTING RATE
	private float _localAutoFireCount=0f;
	
	//FOR SCOPE CONTROLLING  //=============================================
	private bool _shoot;
	private bool _initializeStatus;

	//FOR GETTING WEAPON NUMBER
	[SerializeField] int _weaponNum;
	
	// Use this for initialization
	void OnEnable (){
		PlayerPrefs.SetInt("Weapon",_weaponNum);
		if(_initializeStatus){
			Gamemanager._gunShootingEventPressed+=shootButtonPressed;
			Gamemanager._gunShootingEventReleased+=shootButtonReleased;
			Gamemanager._gunZoomingEvent+=zoomGun;
			Gamemanager._switchWeapon+=takeOutGun;
			takeInGun();
		}
	}
	void Start () {
		_shootingMode = false;
		_shootingPosition = GameObject.FindGameObjectWithTag("Muzzle Point").transform;
		_localPools =GameObject.FindGameObjectWithTag("Pool").GetComponent<Pools>();
		_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		_localCentralMind = GameObject.FindGameObjectWithTag("Central Mind").GetComponent<CentralMind>();
		_localSniperScopeProperties.setSniperScopeProperties(GameObject.FindGameObjectWithTag("Weapon Camera").GetComponent<Camera>(),_mainCamera,GameObject.FindGameObjectWithTag("Sniper Scope").GetComponent<GUITexture>(),GameObject.FindGameObjectWithTag("Cross Hair").GetComponent<GUITexture>());
		_localAnimationComponent = GetComponent<Animation>();
		_localAudioSource = gameObject.AddComponent<AudioSource>();
		_localShootingProperties._ammountCountText = GameObject.FindGameObjectWithTag("Ammo Count").GetComponent<UnityEngine.UI.Text>();
		Gamemanager._gunShootingEventPressed += shootButtonPressed;
		Gamemanager._gunShootingEventReleased+=shootButtonReleased;
		Gamemanager._gunZoomingEvent+=zoomGun;
		Gamemanager._switchWeapon+=takeOutGun;
		takeInGun();
		_initializeStatus=true;
	}


	void Update(){
		if(_gunMode==Shooting_Mode.Single){
			if(_shoot){
				rayShooting();
				shoot(); _shoot=false;			
			}
		}else if(_shoot){
			if(_localAutoFireCount>=_autoGunProperties._shootingInterval){
				rayShooting();
				shoot(); _localAutoFireCount=0f;
			}else{
				_localAutoFireCount+=_autoGunProperties._increment*Time.deltaTime;
			}
		}
		//FOR SCOPE
		if(_localAimingProperties._aimMode){
			aimIn();
		}else{
			aimOut();
		}

		//=============RELOADING THE GUN================
		if(Input.GetKeyDown(KeyCode.R)){
			checkAmmoStatus();
		}
	}
	public void shootGun(){
		if(_weaponActive){
			rayShooting();
			shoot();
		}
	}
	void shootButtonPressed(){
		if(_weaponActive){
			_shoot=true;
		}
	}
	void shootButtonReleased(){
		if(_weaponActive){
			_shoot=false;
		}
	}
	void zoomGun(){
		_localAimingProperties._aimMode=_localAimingProperties._aimMode?false:true;
		_localAudioSource.PlayOneShot(_localShootingClips._aimingMode);
	}
	//SHOOTING FUNCTION
	void shoot(){
		if(_localShootingProperties._currentClipCount>0 && ! _reloading ){
			_localShootingFx._shootingSystem.Play(true);
			_localShootingFx._physicalLight.SetActive(true);
			_localPools.fireBullet(_hitPosition,_shootingPosition.position);
			_localShootingProperties._currentClipCount--;
			_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.Shoot]].time=0f;
			_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.Shoot]].speed=_localAnimationProperties._animationSpeed;
			_localAnimationComponent.CrossFade(_localAnimationProperties._animationList[(int)Animation_Type.Shoot]);
			_localAudioSource.PlayOneShot(_localShootingClips._shootingClip);
			if(_loadingMode==Loading_Mode.Preload){
				Invoke("checkAmmoStatus",_preloadTime);
			}
			if(! _localAlertStatus){
				_localCentralMind.alertAvailableUnits();
				_localAlertStatus=true;
			}
		}else if(_localShootingProperties._ammoCount>0 && _localShootingProperties._currentClipCount<_localShootingProperties._ammoPerClip){
			if(_localShootingProperties._autoReloading){
				reloadGun();
			}
		}else{
			_localAudioSource.PlayOneShot(_localShootingClips._emptyGun);
		}
	}


	//RELOADING FUNCTION
	void reloadGun(){
		if(! _reloading){
			_reloading=true;
			_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.Reload]].time=0f;
			_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.Reload]].speed=_localAnimationProperties._animationSpeed;
			_localAnimationComponent.CrossFade(_localAnimationProperties._animationList[(int)Animation_Type.Reload]);
			_localAudioSource.PlayOneShot(_localShootingClips._reloadingClip);
			Invoke("reloadingComplete",_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.Reload]].length);
		}
	}
	//TAKING WEAPON IN
	void takeInGun(){
		_localAudioSource.PlayOneShot(_localShootingClips._aimingMode);
		_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.TakeIn]].time=0f;
		_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.TakeIn]].speed=_localAnimationProperties._animationSpeed;
		_localAnimationComponent.CrossFade(_localAnimationProperties._animationList[(int)Animation_Type.TakeIn]);
		Invoke("checkAmmoStatus",_gunEnableTime);
		Invoke("_enableshooting",_gunEnableTime);
	}
	public void _enableshooting(){
		_weaponActive=true;
	}
	void takeOutGun(){
		_localAimingProperties._aimMode=false;
		_weaponActive=false;
		_shoot=false;
		_localAudioSource.PlayOneShot(_localShootingClips._aimingMode);
		_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.TakeOut]].time=0f;
		_localAnimationComponent[_localAnimationProperties._animationList[(int)Animation_Type.TakeOut]].speed=_localAnimationProperties._animationSpeed;
		_localAnimationComponent.CrossFade(_localAnimationProperties._animationList[(int)Animation_Type.TakeOut]);
		Invoke("disableGun",_gunDisableTime);
	}
	public void disableGun(){
		_currentGun.SetActive(false);
	}
	//AIMIN FUNCTION CONTROL STARTS HERE //==================================
	//AIM IN CONTROL
	void aimIn(){
		transform.localPosition=Vector3.Lerp(transform.localPosition,_localAimingProperties._aimingPosition,Time.deltaTime*_localAimingProperties._aimInSmoothing);

		//1.)IF WEAPON MODE IS SET TO SNIPER ONLY THEN EXECUTE SNIPER OTHERWISE THROUGH FUNCTION RELATED TO NORMAL GUNS
		if(_gunType==Weapon_Type.Sniper){
			sniperZoomIn();	
			_shootingMode=true;
		}else{
			_mainCamera.fieldOfView=Mathf.Lerp(_mainCamera.fieldOfView,_localScopeProperties._zoomedFieldOfView,Time.deltaTime*_localSniperScopeProperties._zoomInSmoothing);
		}
	}
	//AIM OUT CONTROL
	void aimOut(){
		transform.localPosition=Vector3.Lerp(transform.localPosition,_localAimingProperties._defaultPosition,Time.deltaTime*_localAimingProperties._aimOutSmoothing);

		//1.)IF WEAPON MODE IS SET TO SNIPER CLASS
		if(_gunType==Weapon_Type.Sniper){
			sniperZoomOut();
			_shootingMode=false;
		}else{
			_mainCamera.fieldOfView=Mathf.Lerp(_mainCamera.fieldOfView,_localScopeProperties._defaultFieldOfView,Time.deltaTime*_localSniperScopeProperties._zoomInSmoothing);
		}
	}




	//SNIPER CLASS FUNCTIONS CONTROL STARTS HERE //============================
	//ZOOM IN SNIPER //=====================================
	void sniperZoomIn(){
		//0.)SCOPE FADE IN PROPERTY
		_localSniperScopeProperties._scopeTexture.color=new Color(1f,1f,1f,Mathf.Lerp(_localSniperScopeProperties._scopeTexture.color.a,_localSniperScopeProperties._textureFadeInAmmount,Time.deltaTime*_localSniperScopeProperties._textureTransitionSpeed));
		
		//1.)SNIPER CAMERA FIELD OF VIEW
		_mainCamera.fieldOfView=Mathf.Lerp(_mainCamera.fieldOfView,_localSniperScopeProperties._zoomFieldOfView,Time.deltaTime*_localSniperScopeProperties._zoomInSmoothing);
		
		//2.)CAMERA RENDERING LAYER MASK
		if(_mainCamera.fieldOfView<_localSniperScopeProperties._gunHiddingDistance && _localSniperScopeProperties._weaponCamera.cullingMask!=_localSniperScopeProperties._targetLayerMask){
			_localSniperScopeProperties._weaponCamera.cullingMask = _localSniperScopeProperties._targetLayerMask;
		}
		//3.)DEACTIVATE SIMPLE CROSS HAIR
		_localSniperScopeProperties._simpleCrossHair.gameObject.SetActive(false);
	}
	//ZOOM OUT SNIPER
	void sniperZoomOut(){
		//0.)SCOPE FADE OUT PROPERTY
		_localSniperScopeProperties._scopeTexture.color=new Color(1f,1f,1f,Mathf.Lerp(_localSniperScopeProperties._scopeTexture.color.a,_localSniperScopeProperties._textureFadeOutAmmount,Time.deltaTime*_localSniperScopeProperties._textureTransitionOutSpeed));
		
		//1.)SNIPER CAMERA FIELD OF VIEW
		_mainCamera.fieldOfView=Mathf.Lerp(_mainCamera.fieldOfView,_localSniperScopeProperties._fieldOfViewNormal,Time.deltaTime*_localSniperScopeProperties._zoomInSmoothing);

		//2.)CAMERA RENDERING LAYER MASK
		if(_mainCamera.fieldOfView>_localSniperScopeProperties._gunVisibilityDistance && _localSniperScopeProperties._weaponCamera.cullingMask==_localSniperScopeProperties._targetLayerMask){
			_localSniperScopeProperties._weaponCamera.cullingMask = _localSniperScopeProperties._defaultWeaponCameraLayerMask;
		}

		//3.)ACTIVATE SIMPLE CROSS HAIR
		_localSniperScopeProperties._simpleCrossHair.gameObject.SetActive(true);
	}

	//FOR SHOOTING RESTRICTIONS ON WEAPON
	public void checkAmmoStatus(){
		_localShootingProperties._ammountCountText.text=_localShootingProperties._ammoCount.ToString();
		if(_localShootingProperties._ammoCount>0 && _localShootingProperties._currentClipCount<_localShootingProperties._ammoPerClip){
			reloadGun();
		}
	}


	//SUB FUNCTION FOR SHOOTING
	public void reloadingComplete(){
		if(_localShootingProperties._ammoCount>0){
			if(_localShootingProperties._ammoCount/_localShootingProperties._ammoPerClip!=0){
				int _localTransferAmmoCount=_localShootingProperties._ammoPerClip-_localShootingProperties._currentClipCount;
				_localShootingProperties._ammoCount-=_localTransferAmmoCount;
				_localShootingProperties._currentClipCount+=_localTransferAmmoCount;
			}else{
				int _refil = Mathf.Min(_localShootingProperties._ammoCount%_localShootingProperties._ammoPerClip,_localShootingProperties._ammoPerClip-_localShootingProperties._currentClipCount);
				if(_localShootingProperties._currentClipCount+_refil<=_localShootingProperties._ammoPerClip){
					_localShootingProperties._ammoCount-=_refil;
					_localShootingProperties._currentClipCount+=_refil;
				}
			}
		}
		_localShootingProperties._ammountCountText.text=_localShootingProperties._ammoCount.ToString();
		_reloading=false;
	}

	//RAY SHOOTING MECHANICS
	void rayShooting(){
		_localRay = _mainCamera.ViewportPointToRay(new Vector3(.5f,.5f,0));
		if(Physics.Raycast(_localRay,out _localHit,Mathf.Infinity,_localShootingProperties._localLayerMask)){
			_hitPosition=_localHit.point;
		}else{
			_hitPosition=_mainCamera.ViewportToWorldPoint(new Vector3(.5f,.5f,100000));
		}
	}

	void OnDisable(){
		Gamemanager._gunShootingEventPressed -= shootButtonPressed;
		Gamemanager._gunShootingEventReleased-=shootButtonReleased;
		Gamemanager._gunZoomingEvent-=zoomGun;
		Gamemanager._switchWeapon-=takeOutGun;
		if(_nextGun!=null){
			_nextGun.SetActive(true);
		}
	}
}
