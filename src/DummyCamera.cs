/*
 * Temporary slow-motion effect. Enabling it lowers Time.timeScale and switches to the slow audio
 * snapshot; after _dActivationTime it deactivates itself, which restores normal time and audio and
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.Audio;

public class DummyCamera : MonoBehaviour {

    [SerializeField]
    private float _dActivationTime;

    [SerializeField]
    private float _slowTime;

    [SerializeField]
    private AudioMixerSnapshot _slowMotion;

    [SerializeField]
    private AudioMixerSnapshot _normal;

    void OnEnable()
    {
        Time.timeScale = _slowTime;
        _slowMotion.TransitionTo(0.01f);
    }

    void Start()
    {
        // Invoke counts scaled time, so this delay lasts longer in real seconds while time is
        // slowed.
        this.Invoke("localDisable", _dActivationTime);
    }
    

    public void localDisable()
    {
        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        Time.timeScale = 1;
        _normal.TransitionTo(0.01f);
        Destroy(gameObject);
    }
}
