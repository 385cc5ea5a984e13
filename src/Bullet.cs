/*
 * Moves a pooled bullet by hand each frame instead of through a rigidbody, and casts a ray over
 * each frame's step so fast shots cannot skip past thin colliders. Whoever fires it sets the spawn
 * point and target, then activates it. OnEnable aims it and starts the lifetime timer, and Update
 * steps it and checks for hits. bulletLifeLine hands it back either on the frame after a hit or
 * when the timer runs out.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	//FIELDS & PROPERTIES
	[SerializeField] float _bulletLifeInterval;
	[SerializeField] float _bulletSpeed;
	[SerializeField] float _bulletImpactForce;
	[SerializeField] float _bulletDemage;
	[SerializeField] LayerMask _localLayerMask;

	[HideInInspector]
	public bool _bulletAvailabilityStatus = true;
	[HideInInspector]
	public Vector3 _targetPosition;
	[HideInInspector]
	public Vector3 _spwanPoint;

	bool _physicsUpdations;
	bool _hitStatus;

	Vector3 _oldPosition;
	Vector3 _newPosition;
	Vector3 _velocity;

	Pools _localPools;
	PlayerHealth _localPlayerHealth;

	void Start(){
		_localPools=GameObject.FindGameObjectWithTag("Pool").GetComponent<Pools>();
		_localPlayerHealth=GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
	}
	/// <summary>
	/// Activation is the moment of firing. _spwanPoint and _targetPosition must already be set,
	/// because position, facing and a fixed velocity of _bulletSpeed along forward all come from
	/// them here.
	/// </summary>
	void OnEnable(){
		_bulletAvailabilityStatus=false;

	
		_physicsUpdations=true;
		_hitStatus=false;
		transform.position=_spwanPoint;
		transform.LookAt(_targetPosition);
		_newPosition=transform.position;
		_oldPosition=_newPosition;
		_velocity=transform.forward*_bulletSpeed;
	

		Invoke("bulletLifeLine",_bulletLifeInterval);
	}
	
	// Update is called once per frame
	void Update () {

		// A hit found in one frame is only acted on in the next, so the bullet is shown at the
		// impact point for one frame before it is retired.
		if(_physicsUpdations){
			if(_hitStatus){
				_physicsUpdations=false;
				bulletLifeLine();
			}
			else{
				_newPosition+=_velocity*Time.deltaTime;
				Vector3 forward=_newPosition-_oldPosition;
				float distance=forward.magnitude;

				RaycastHit _localRayCast;

				// The ray covers only this frame's travel, from the last position to the new one.
				// At speed 100 and 0.02 s per frame it tests 2 units. A zero-length step casts no
				// ray.
				if((distance>0)&&Physics.Raycast(_oldPosition,forward,out _localRayCast, distance,_localLayerMask)) {
					
					_newPosition=_localRayCast.point;
					Quaternion rotation=Quaternion.FromToRotation(Vector3.up,_localRayCast.normal);
					_hitStatus=true;
					// The surface is chosen by the collider's tag. Walls and metal get an impact
					// effect plus a decal, enemies get blood and a bulletHit call, and the player
					// loses _bulletDemage health. Other tags only stop the bullet.
					if(_localRayCast.collider.gameObject.tag=="Wall"){
						_localPools.fireWallEffect(_localRayCast.point,rotation);
						_localPools.fireDecalEffect(_localRayCast.point,rotation);
					}
					
					if(_localRayCast.collider.gameObject.tag=="Metal"){
						_localPools.fireMetalEffect(_localRayCast.point,rotation);
						_localPools.fireDecalEffect(_localRayCast.point,rotation);
					}

					if(_localRayCast.collider.gameObject.tag=="Enemy"){
						_localPools.fireBloodEffect(_localRayCast.point,rotation);
					
						
						_localRayCast.collider.GetComponent<Enemy>().bulletHit(transform.forward,_localRayCast.point);
					}
					if(_localRayCast.collider.gameObject.tag=="Player"){
						
						_localPlayerHealth.decreaseHealth(_bulletDemage);
						_localPools.fireBloodEffect(_localRayCast.point,rotation);
					}
				}
			}
		}
		_oldPosition=transform.position;
		transform.position=_newPosition;
	}
	/// <summary>
	/// CancelInvoke drops a lifetime timer that is still pending, so a bullet that was retired by a
	/// hit and then fired again cannot be cut short by the old timer. _bulletAvailabilityStatus set
	/// back to true marks the bullet free for reuse.
	/// </summary>
	public void bulletLifeLine(){
		CancelInvoke();
		gameObject.SetActive(false);
		_physicsUpdations=false;
		_hitStatus=false;
		_bulletAvailabilityStatus=true;
		transform.position=Vector3.zero;
		transform.rotation=Quaternion.identity;
	}
		
}
