using UnityEngine;

/// <summary>
/// Runs in the editor too, so Start records the starting scale there as well.
/// </summary>
[ExecuteInEditMode]
public class FPSParticleSystemScaler : MonoBehaviour {

    private float oldScale;
    public float particlesScale = 1;
	// Use this for initialization
	void Start () {
        oldScale = particlesScale;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
