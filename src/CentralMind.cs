/*
 * Coordinates a level's enemies. At start it collects its Enemy children and shows kills against
 * the target as "kills/target" in a tagged Text. Enemies report their deaths through
 * localUnitDeath, which either schedules the win broadcast to the Gamemanager once the target is
 * reached or spawns replacements. _availablePaths works as a pool: each spawn takes a path out,
 * and a dynamic enemy's OnDisable puts it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;
using System.Linq;

public class CentralMind : MonoBehaviour
{

    #region FIELDS
    [SerializeField]
    private int _enemiesToKill;

    [SerializeField]
    private int _maximumInSceneEnemiesCount; //Maximum enemies available in scene at any given complete game instance;
    [SerializeField]
    private float _gameOverInterval;

    [SerializeField]
    private AudioClip[] _gameStartEnemyClips;

    [SerializeField]
    private AudioClip _enemySighted;

    [SerializeField]
    private PathManager[] _localSpawnPaths;

    [SerializeField]
    private GameObject _terroristGameObject;

    [SerializeField]
    private int _shootingMinWayPointRange;

    [SerializeField]
    private int _shootingMaxWayPointRange;

    //Local Variable For Each Individual Level;
    private int _localKill = 0;

    [SerializeField]
    private Transform _instantiationPoint;
    /// <summary>
    /// Set once the win broadcast is scheduled, so later kills don't schedule it again.
    /// </summary>
    private bool _broadCastStatus = false;
    /// <summary>
    /// Live enemies keyed by their GameObject; entries are added on spawn and removed on death.
    /// </summary>
    private Dictionary<GameObject, Enemy> _localAvailableEnemies = new Dictionary<GameObject, Enemy>();
    private Gamemanager _localGamemanager;
    private AudioSource _localAudioSource;
    private UnityEngine.UI.Text _killCount;
    /// <summary>
    /// Public so Enemy.OnDisable can return a freed path to the pool.
    /// </summary>
    public ArrayList _availablePaths = new ArrayList();
    #endregion FIELDS




    void Start()
    {
        _killCount = GameObject.FindGameObjectWithTag("Kill").GetComponent<UnityEngine.UI.Text>();
        getAvailableEnemies();
        _localKill = 0;
        _localGamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();
        _localAudioSource = GetComponent<AudioSource>();
        _killCount.text = _localKill + "/" + _enemiesToKill;
        // localInstantiate draws from this list and does nothing while it is empty.
        fillAvailablePaths();
    }


    void fillAvailablePaths()
    {
        foreach (PathManager _localref in _localSpawnPaths)
            _availablePaths.Add(_localref);
    }

    public void alertAvailableUnits()
    {
        for (int i = 0; i < _localAvailableEnemies.Count; i++)
        {
            _localAvailableEnemies.ElementAt(i).Value.localAlert();
        }
    }

    void getAvailableEnemies()
    {
        for (int counter = 0; counter < this.transform.childCount; counter++)
        {
            if (this.transform.GetChild(counter).GetComponent<Enemy>() != null)
                _localAvailableEnemies.Add(this.transform.GetChild(counter).gameObject, this.transform.GetChild(counter).GetComponent<Enemy>());
        }
    }

    public void localUnitDeath(GameObject _localObjectReference)
    {


        // An object that isn't registered still counts as a kill; only registered ones leave the
        // live set.
        if (_localAvailableEnemies.ContainsKey(_localObjectReference))
            _localAvailableEnemies.Remove(_localObjectReference);

        _localKill = _localKill + 1;
        _killCount.text = _localKill + "/" + _enemiesToKill;

        if (_localKill >= _enemiesToKill && !_broadCastStatus)
        {
            this.Invoke("globalBroadCast", _gameOverInterval);
            _broadCastStatus = true;
        }
        else if ((_localKill + _localAvailableEnemies.Count) < _enemiesToKill)
        {
            // Refills toward the cap, trimming any excess so kills plus live plus spawned never
            // pass the target. Example: cap 3, target 10, 8 kills and 0 live gives 3, and 3+8+0=11
            // exceeds 10 by 1, so 2 are spawned.
            int _localInstantiationCount = (Mathf.Abs(_maximumInSceneEnemiesCount - _localAvailableEnemies.Count));
            var _extra = ((_localInstantiationCount + _localKill + _localAvailableEnemies.Count) > _enemiesToKill) ? ((_localInstantiationCount + _localKill + _localAvailableEnemies.Count) - _enemiesToKill) : 0;
            _localInstantiationCount = _localInstantiationCount - Mathf.Abs(_extra);
            for (int localCounter = 0; localCounter < _localInstantiationCount; localCounter++)
                this.localInstantiate();
        }
    }

    public void globalBroadCast()
    {
        // BroadcastMessage calls GameDecision with Win on the Gamemanager object and its children.
        _localGamemanager.BroadcastMessage("GameDecision", Gamemanager.GameStatus.Win);
    }

    public void localInstantiate()
    {
        if (_availablePaths.Count > 0)
        {
            GameObject _localreference = Instantiate(_terroristGameObject, _instantiationPoint.position, Quaternion.identity);
            Enemy _localreferenceenemyscript = _localreference.GetComponent<Enemy>();
            // Picks a random free path and removes it from the pool, so no two spawned enemies
            // share it until it is returned.
            _localreferenceenemyscript._wayPointIndex = _availablePaths[UnityEngine.Random.Range(0, _availablePaths.Count)] as PathManager;
            _availablePaths.Remove(_localreferenceenemyscript._wayPointIndex);
            _localAvailableEnemies.Add(_localreference, _localreferenceenemyscript);
            splineMove _splinemoveReference = _localreference.GetComponent<splineMove>();
            _splinemoveReference.SetPath(_localreferenceenemyscript._wayPointIndex);
            // Hooks putEnemyToRest to a random waypoint event from min up to but not including
            // max, since integer Random.Range excludes its upper bound.
            _splinemoveReference.events[UnityEngine.Random.Range(_shootingMinWayPointRange, _shootingMaxWayPointRange)].AddListener(_localreferenceenemyscript.putEnemyToRest);

        }

    }


}
