/*
 * Drives a light's intensity through an animation curve for _lifeTime seconds after enable, then
 * turns the object off.
 */
using UnityEngine;

public class ShootingPhysicalFlash : MonoBehaviour {

    [SerializeField]
    private float _lightMaxIntensity;
    [SerializeField]
    private float _lifeTime;
    [SerializeField]
    private bool _localProcessing;
    private Light _localLight;
    private float _localTimer;

    [SerializeField]
    private AnimationCurve _localAnimationCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);

	// Use this for initialization
	void Awake () {
        _localLight = GetComponent<Light>();

    }

    void OnEnable() {
        _localTimer = Time.time;
        _localProcessing = true;
       _localLight.intensity =  _lightMaxIntensity * _localAnimationCurve.Evaluate(0);
    }
	
	// Update is called once per frame
	void Update () {

        if (_localProcessing)
        {
            float _t = Time.time - _localTimer;
            _localLight.intensity = _lightMaxIntensity * _localAnimationCurve.Evaluate(_t);

            if (_t > _lifeTime)
            {
                _localProcessing = false;
                // Deactivating runs OnDisable, which zeroes the light until the next enable.
                gameObject.SetActive(false);
            }

        }
	}

    void OnDisable() {
        _localLight.intensity = 0;
    }
}
