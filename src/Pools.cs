/*
 * Builds fixed-size pools of bullets, impact effects and decals at start, then serves spawn
 * requests by reusing the first idle instance of the right kind. Each fire method writes the pose
 * or target into the instance before activating it, since the instance's enable logic reads those
 * fields. When every instance of a kind is busy, the request is dropped and nothing spawns. Effect
 * instances return to their pool by deactivating themselves, which sets their availability flag
 * again.
 */
using UnityEngine;

public class Pools : MonoBehaviour {

    [SerializeField]
    private int _bulletsToInstantiate;
    [SerializeField]
    private int _metalPrefabsToInstantiate;
    [SerializeField]
    private int _wallPrefabsToInstantiate;
    [SerializeField]
    private int _bulletDecalsToInstantiate;
    [SerializeField]
    private int _bloodEffectsToInstantiate;

    [SerializeField]
    private GameObject _bulletPrefab;
    [SerializeField]
    private GameObject _metalPrefab;
    [SerializeField]
    private GameObject _wallPrefab;
    [SerializeField]
    private GameObject _bulletDecals;
    [SerializeField]
    private GameObject _bloodEffect;


    /// <summary>
    /// Filled once in Start and sized by the counts above, so a count of zero makes the matching
    /// fire method do nothing.
    /// </summary>
    private Bullet[] _localBulletInstances;
    private FXPools[] _metalPool;
    private FXPools[] _wallPool;
    private FXPools[] _bloodPool;
    private BulletDecals[] _decals;
	// Use this for initialization
	void Start () {
        // Must run before any fire method is called, since the arrays are null until then.
        localPrefabInstantiation(_bulletsToInstantiate, ref _localBulletInstances,_bulletPrefab);
        localPrefabFXInstantiation(_metalPrefabsToInstantiate,ref _metalPool,_metalPrefab);
        localPrefabFXInstantiation(_wallPrefabsToInstantiate,ref _wallPool,_wallPrefab);
        localPrefabFXInstantiation(_bloodEffectsToInstantiate, ref _bloodPool, _bloodEffect);
        localPrefabDecalInstantiation(_bulletDecalsToInstantiate, ref _decals, _bulletDecals);

	}

    public void fireBullet(Vector3 _targetPosition,Vector3 _spawnPosition) {
        // A linear scan picks the first free bullet; later entries are used only while earlier
        // ones are busy.
        foreach(Bullet _instance in _localBulletInstances)
        {
            if(_instance._bulletAvailabilityStatus)
            {
                _instance._bulletAvailabilityStatus = false;
                // Spawn and target are written before SetActive(true) so they are in place when
                // the bullet is enabled.
                _instance._spwanPoint = _spawnPosition;
                _instance._targetPosition = _targetPosition;
                _instance.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void fireMetalEffect(Vector3 _spawnPosition, Quaternion _rotation)
    {
        foreach (FXPools _instance in _metalPool)
        {
            // Availability is set true again by FXPools.OnDisable, so an effect is free once it
            // switches itself off.
            if (_instance._availablityStatus)
            {
                _instance._availablityStatus = false;
                _instance._localPosition = _spawnPosition;
                _instance._localRotation = _rotation;
                // SetActive(true) runs FXPools.OnEnable at once, which reads the pose just
                // written.
                _instance.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void fireWallEffect(Vector3 _spawnPosition, Quaternion _rotation)
    {
        foreach (FXPools _instance in _wallPool)
        {
            if (_instance._availablityStatus)
            {
                _instance._availablityStatus = false;
                _instance._localPosition = _spawnPosition;
                _instance._localRotation = _rotation;
                _instance.gameObject.SetActive(true);
                break;
            }
        }
    }
    public void fireBloodEffect(Vector3 _spawnPosition, Quaternion _rotation)
    {
        foreach (FXPools _instance in _bloodPool)
        {
            if (_instance._availablityStatus)
            {
                _instance._availablityStatus = false;
                _instance._localPosition = _spawnPosition;
                _instance._localRotation = _rotation;
                _instance.gameObject.SetActive(true);
                break;
            }
        }
    }
    public void fireDecalEffect(Vector3 _spawnPosition, Quaternion _rotation)
    {
        // Decals follow the same claim, place, activate order as the effect pools.
        foreach (BulletDecals _instance in _decals)
        {
            if (_instance._availabilityStatus)
            {
                _instance._availabilityStatus = false;
                _instance._localPosition = _spawnPosition;
                _instance._localRotation = _rotation;
                _instance.gameObject.SetActive(true);
                break;
            }
        }
    }

    #region PREFAB_INSTANTIATION
    /// <summary>
    /// The array parameter is passed by ref because a new array replaces the field's value.
    /// </summary>
    void localPrefabInstantiation(int _count,ref Bullet[] _localInstance,GameObject _prefab)
    {
        //Initialization for the array
        _localInstance = new Bullet[_count];
        for (int i = 0; i < _localInstance.Length; i++)
        {
            // Spawned at the origin with no rotation; the real pose is set each time an instance
            // is fired.
            _localInstance[i] = Instantiate(_prefab, Vector3.zero, Quaternion.identity).GetComponent<Bullet>();
            // Parenting keeps the pooled objects grouped under this pool in the hierarchy.
            _localInstance[i].gameObject.transform.parent = transform;
        }
    }

    void localPrefabFXInstantiation(int _count, ref FXPools[] _localInstance, GameObject _prefab)
    {
        //Initialization for the array
        _localInstance = new FXPools[_count];
        for (int i = 0; i < _localInstance.Length; i++)
        {
            _localInstance[i] = Instantiate(_prefab, Vector3.zero, Quaternion.identity).GetComponent<FXPools>();
            _localInstance[i].gameObject.transform.parent = transform;
            // Effect instances start inactive so they wait, free, until a fire method enables
            // them.
            _localInstance[i].gameObject.SetActive(false);
        }
    }
    
    void localPrefabDecalInstantiation(int _count, ref BulletDecals[] _localInstance, GameObject _prefab)
    {
        //Initialization for the array
        _localInstance = new BulletDecals[_count];
        for (int i = 0; i < _localInstance.Length; i++)
        {
            _localInstance[i] = Instantiate(_prefab, Vector3.zero, Quaternion.identity).GetComponent<BulletDecals>();
            _localInstance[i].gameObject.transform.parent = transform;
            _localInstance[i].gameObject.SetActive(false);
        }
    }
    #endregion
}
