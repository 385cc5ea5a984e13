/*
 * A pooled impact effect: enabling it moves it to the pose written by Pools, plays its particles
 * and a random sound, then switches itself off after _dActivationTime seconds, which marks it free
 * again.
 */
using UnityEngine;

public class FXPools : MonoBehaviour
{
    [SerializeField]
    private float _dActivationTime;
    [SerializeField]
    private AudioClip[] _impactSound;


    [HideInInspector]
    public Vector3 _localPosition;
    [HideInInspector]
    public Quaternion _localRotation;

    [HideInInspector]
    public bool _availablityStatus = true;

    private ParticleSystem _localParticleReference;
    private AudioSource _localAudioSource;

    // Use this for initialization
    void Awake () {
        _localParticleReference = GetComponent<ParticleSystem>();
        _localAudioSource = gameObject.AddComponent<AudioSource>();
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        _availablityStatus = false;
        transform.position = _localPosition;
        transform.rotation = _localRotation;
        _localParticleReference.Play(true);
        // The int overload of Random.Range excludes its max, so any picked clip index is within
        // the array.
        _localAudioSource.PlayOneShot(_impactSound[Random.Range(0,_impactSound.Length)]);
        Invoke("OnDactivation", _dActivationTime);
    }
    void OnDactivation()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Drops any pending OnDactivation so a reused instance isn't switched off early by an old
        // timer.
        CancelInvoke();
        _availablityStatus = true;
    }

}
