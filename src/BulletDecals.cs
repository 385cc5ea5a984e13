/*
 * Shows a pooled decal at a pose set before activation, hides it after _decalLifeInterval, and
 * marks it free again whenever it is disabled.
 */
using UnityEngine;

public class BulletDecals: MonoBehaviour{

	[SerializeField] 
	float _decalLifeInterval;

	[HideInInspector]
	public Vector3 _localPosition;
	[HideInInspector]
	public Quaternion _localRotation;
	[HideInInspector]
	public bool _availabilityStatus=true;

	void OnEnable(){
		transform.position=_localPosition;
		transform.rotation=_localRotation;
		Invoke("decalLifePeroid",_decalLifeInterval);
	}
	public void decalLifePeroid(){
		
		gameObject.SetActive(false);
	}
	/// <summary>
	/// This runs on both the timed hide and any early deactivation, so the pending timer is always
	/// cleared and the decal is always marked available.
	/// </summary>
	public void OnDisable(){
		_availabilityStatus=true;
		CancelInvoke();
	}
}
