/*
 * Controls one enemy. On Start it caches scene objects by tag, hands itself to each animator state
 * behaviour that needs it, and sets animator parameters for its type and stance. Animator states
 * then call back into it to schedule shots, rest, patrol and face the player, mostly through
 * Invoke by method name. Hits subtract a per-weapon amount from health; the first lethal hit
 * releases a ragdoll and blood, reports the death to CentralMind and deactivates the object, whose
 * OnDisable either returns its path to the pool or destroys it.
 */
using UnityEngine;
using System;
using SWS;


public class Enemy : MonoBehaviour
{

    //**************************************************************//
    #region DOCUMENTATION
    /* This script is being used to handle the important behaviors 
     * related to the individual enemy unit.
     */
    //**************************************************************//
    #endregion DOCUMENTATION





    //************************** FIELDS **************************//
    #region FIELDS

    #region EDITORFIELDS

    //***********SERIALIZEFIELD***********//
    [SerializeField]
    private bool _dynamicTerrorist;

    [SerializeField]
    private float _enemyMaxHealth;

    /// <summary>
    /// Indexed by the saved "Weapon" preference (default 0), so it needs an entry for every weapon
    /// index that can be stored.
    /// </summary>
    [SerializeField]
    private float[] _healthDecreaseFactor;

    [SerializeField]
    private Enemy_Type _localEnemyType;


    [SerializeField]
    private GameObject _localBloodProjector;

    /// <summary>
    /// Delay before SetLocalRotation invokes shoot after entering its state.
    /// </summary>
    public float _shootingInterval;

    [SerializeField]
    public float _shootImpactFactor;

    [SerializeField]
    private GameObject _shootingLight;

    [SerializeField]    
    private ParticleSystem _localParticleSystem;

    [SerializeField]
    private Transform _bulletSpawnPoint;

    /// <summary>
    /// Every slot is overwritten at Start, slot 0 with the player and the rest with tagged hit
    /// locations, so the serialized array only sets the length.
    /// </summary>
    [SerializeField]
    private Transform[] _bulletHitPositions;
    [SerializeField]
    private AudioClip _fireAssistanceclip;

    [SerializeField]
    private Enemy_Alert_Position _localAlertPosition = Enemy_Alert_Position.Crouching;

    [SerializeField]
    private EnemyRagDoll _doll = new EnemyRagDoll();


    #endregion EDITORFIELDS



    //***********COMPONENTS/REFERENCES HOLDER***********//
    private AudioSource _generalAudioSource;
    private Animator _localAnimator;
    private AudioClip _animatorShootingClip;

    [HideInInspector]
    public Transform _player;

    [HideInInspector]
    public splineMove _localSplineMove;
    /// <summary>
    /// Guards against setting the alert parameters again; both alert paths set it.
    /// </summary>
    private bool _localAlertStatus = false;
    private Pools _localWeaponPools;
    private CentralMind _localCentralMind;

    //***********FLAG MANAGEMENT***********//
    private float _localHealthMeasure = 0;
    /// <summary>
    /// Limits the death branch of bulletHit to a single run.
    /// </summary>
    private bool _localDeath = false;

    private AudioSource _localCommunicationSource;
    /// <summary>
    /// Makes the first hit play the assistance clip only once.
    /// </summary>
    private bool _assistanceRequested = false;
    private GameObject[] _hitlocations;

    [HideInInspector]
    public PathManager _wayPointIndex;
    #endregion FIELDS



    //************************** FUNCTIONS **************************//
    #region FUNCTIONS

    //***********STARTFUNCTIONS***********//
    void Start()
    {

        _hitlocations = GameObject.FindGameObjectsWithTag("Hit Locations");
        _localCommunicationSource = gameObject.AddComponent<AudioSource>();
        _localHealthMeasure = _enemyMaxHealth;
        _localCentralMind = GameObject.FindGameObjectWithTag("Central Mind").GetComponent<CentralMind>();
        _player = GameObject.FindGameObjectWithTag("Player").transform;
        _localAnimator = GetComponent<Animator>();
        _generalAudioSource = gameObject.GetComponent<AudioSource>();
        // The behaviour assignments read _localAnimator, so they must come after it is fetched.
        assignLocalReference();
        assignLocalReferenceForMovementFeedBack();
        assignLocalSprintingReference();
        assignLocalRotation();
        setAnimatorParameters();
        _localSplineMove = GetComponent<splineMove>();
        _localWeaponPools = GameObject.FindGameObjectWithTag("Pool").GetComponent<Pools>();
        _bulletHitPositions[0] = _player;
        setHitPositions();

        if (_dynamicTerrorist)
        {
            // Dynamic enemies start patrolling at once and switch to alert two seconds later.
            dynamicAlert();
        }

    }

    void setHitPositions()
    {
        for (int _localcounter = 1; _localcounter < _bulletHitPositions.Length; _localcounter++)
        {
            // Uses the same index into the tagged objects, so there must be at least as many Hit
            // Locations as slots; element 0 of that array is never read.
            _bulletHitPositions[_localcounter] = _hitlocations[_localcounter].transform;
        }
    }

    //***********ALERT PHENOMEN***********//
    public void localAlert()
    {
        if (!_localAlertStatus)
            _localAnimator.SetBool(Hashes._alertHash, true);
        _localAlertStatus = true;
    }

    public void dynamicAlert()
    {
        // Only the patrol bool is guarded by the flag; the delayed alert is scheduled on every
        // call.
        if (!_localAlertStatus)
            _localAnimator.SetBool(Hashes._patrolHash, true);

        this.Invoke("localAlertInvoke", 2f);
        _localAlertStatus = true;
    }

    public void localAlertInvoke()
    {
        _localAnimator.SetBool(Hashes._alertHash, true);
    }


    ///***********BULLET/HIT PHENOMEN***********///
    /// <summary>
    /// Single Point of Execution For Individual Unit Death .. Awards the Central Mind About Individual Unit Death .. Won't Be Called Multiple Times For Same Audio Unit Because
    /// Of the Deactivation Of The Enemy Gameobject
    /// </summary>
    public void bulletHit(Vector3 _bulletForward, Vector3 _hitPoint)
    {

        if (!_assistanceRequested)
        {
            _localCommunicationSource.PlayOneShot(_fireAssistanceclip);
            _assistanceRequested = true;
        }

        // Example: with factors {25, 50} and Weapon=1, a 100-health enemy drops to 50 and then 0,
        // so it dies on the second hit.
        _localHealthMeasure = _localHealthMeasure - _healthDecreaseFactor[PlayerPrefs.GetInt("Weapon", 0)];

        if (_localHealthMeasure <= 0 && !_localDeath)
        {
            // Stops every pending Invoke on this enemy (shots, patrol, effects) before it is
            // deactivated.
            CancelInvoke();
            _doll.deathPhenomen(_bulletForward, _hitPoint, _shootImpactFactor);
            _localCentralMind.localUnitDeath(gameObject);
            // Blood and ragdoll are unparented first so they stay visible after this object is
            // deactivated.
            _localBloodProjector.transform.parent = null;
            _localBloodProjector.SetActive(true);
            // Deactivation triggers OnDisable, which returns the path or destroys this object.
            gameObject.SetActive(false);
            gameObject.GetComponent<MapMarker>().isActive = false;
            gameObject.GetComponent<MapMarker>().hide();
            _localDeath = true;
        }
    }


    ///----------**REFERENCE ASSIGNMENT HUB**----------///
    //***********STATE MANAGEMENT***********//
    //1.
    private void assignLocalReference()
    {
        // GetBehaviours returns this Animator's own behaviour instances, so each enemy wires its
        // own copies.
        ShootingFX_Control[] _stateReference = _localAnimator.GetBehaviours<ShootingFX_Control>();
        foreach (ShootingFX_Control _elementReference in _stateReference)
        {
            _elementReference._localEnemyReference = this;
        }
    }

    //2.
    public void assignLocalReferenceForMovementFeedBack()
    {
        AnimatorWaypointController[] _stateReference = _localAnimator.GetBehaviours<AnimatorWaypointController>();
        foreach (AnimatorWaypointController _elementReference in _stateReference)
        {
            _elementReference._localEnemyScriptReference = this;
        }
    }

    //3.
    public void assignLocalSprintingReference()
    {
        CharacterToRest[] _stateReference = _localAnimator.GetBehaviours<CharacterToRest>();
        foreach (CharacterToRest _elementReference in _stateReference)
        {
            _elementReference._localEnemyScriptReference = this;
        }
    }

    public void assignLocalRotation()
    {
        SetLocalRotation[] _stateReference = _localAnimator.GetBehaviours<SetLocalRotation>();
        foreach (SetLocalRotation _elementReference in _stateReference)
        {
            _elementReference._localEnemyReference = this;
        }
    }


    //***********CALLED AT ANIMATION IN-OUT POINT***********//
    public void fxRepetitionProperties(float _localAwakeningTime, float _localRepetitionInverval, AudioClip _localReference, bool _localRepeating)
    {
        // Stores the clip that playFX plays. Repeating states keep firing playFX every interval
        // until ShootingFX_Control's exit calls killInvoke.
        _animatorShootingClip = _localReference;
        if (_localRepeating)
        {
            InvokeRepeating("playFX", _localAwakeningTime, _localRepetitionInverval);
        }
        else
        {
            Invoke("playFX", _localAwakeningTime);
        }
    }

    public void playFX()
    {
        // When the player is dead, pending shots are cancelled and the rest trigger is set, though
        // the rest of this call still runs.
        if (PlayerHealth._playerDeath)
        {
            CancelInvoke("playFX");
            CancelInvoke("shoot");
            this.putEnemyToRest();
        }
        _shootingLight.SetActive(true);
        _localParticleSystem.Play(true);
        _generalAudioSource.PlayOneShot(_animatorShootingClip);
        // Aims at a random hit position (the player or a tagged location) and passes it with the
        // muzzle point to the weapon pool.
        _localWeaponPools.fireBullet(_bulletHitPositions[UnityEngine.Random.Range(0, _bulletHitPositions.Length)].position, _bulletSpawnPoint.position);
    }

    public void killInvoke(string _invokeToKill)
    {
        CancelInvoke(_invokeToKill);
    }

    public void putEnemyToRest()
    {
        // Dynamic terrorists also clear the _moving bool that setAnimatorParameters sets.
        _localAnimator.SetTrigger(Hashes._idleHash);
        if(_dynamicTerrorist)
            _localAnimator.SetBool(Hashes._moving, false);
    }

    public void makeEnemyToPatrol(float _localInterval)
    {
        // Static enemies and dynamic terrorists never schedule a patrol.
        if (_localEnemyType == Enemy_Type.Static || _dynamicTerrorist)
            return;
        Invoke("patrol", _localInterval);
    }

    public void cancelPatrolInvoke()
    {
        // Also resets the patrol trigger, so a trigger set before the cancel doesn't fire later.
        CancelInvoke("patrol");
        _localAnimator.ResetTrigger(Hashes._patrolHash);
    }

    public void patrol()
    {
        _localAnimator.SetTrigger(Hashes._patrolHash);
        // Resumes the spline paused by the stop states in AnimatorWaypointController or
        // CharacterToRest.
        _localSplineMove.Resume();
    }

    //***********OTHER PHENOMENS***********//
    public void shoot()
    {
        _localAnimator.SetTrigger(Hashes._shootHash);
    }

    public void setAnimatorParameters()
    {
        if (_localEnemyType == Enemy_Type.Dynamic)
        {
            _localAnimator.SetBool(Hashes._moving, true);
        }

        if (_localAlertPosition == Enemy_Alert_Position.Standing)
        {
            _localAnimator.SetBool(Hashes._standing, true);
        }
    }
    #endregion FUNCTIONS




    #region ENUMERATIONS
    public enum Enemy_Type
    {
        Static,
        Dynamic
    }

    public enum Enemy_Alert_Position
    {
        Standing,
        Crouching
    }
    #endregion ENUMERATIONS




    #region REGION
    [System.Serializable]
    public class EnemyRagDoll
    {
        public Rigidbody _ragRigidBody;
        public GameObject _ragDollReference;
        /// <summary>
        /// Detaches and shows the ragdoll, then applies an impulse at the hit point along the
        /// bullet direction, scaled by the impact factor.
        /// </summary>
        public void deathPhenomen(Vector3 _bulletForward, Vector3 _localGameObjectPosition, float _bulletImpactFactor)
        {
            _ragDollReference.transform.parent = null;
            _ragDollReference.SetActive(true);
            _ragRigidBody.AddForceAtPosition(_bulletForward * _bulletImpactFactor, _localGameObjectPosition, ForceMode.Impulse);
        }
    }
    #endregion REGION



    void OnDisable()
    {
        // Dynamic terrorists return their path to CentralMind's pool for later spawns; other
        // enemies are destroyed.
        if (_dynamicTerrorist)
        {
            _localCentralMind._availablePaths.Add(_wayPointIndex);
            gameObject.SetActive(false);
        }
        else
            Destroy(gameObject);
    }
}
