/*
 * Turns the animator parameter names into hashes once, in Awake, and keeps them in static fields.
 * Any code that reads them before this Awake runs gets 0.
 */
using UnityEngine;

public class Hashes : MonoBehaviour {

	public static int _alertHash;
	public static int _patrolHash;
	public static int _idleHash;
	public static int _shootHash;
	public static int _moving;
	public static int _standing;

	void Awake () {

		_alertHash=Animator.StringToHash("Alert");
		_patrolHash=Animator.StringToHash("Patrol");
		_idleHash=Animator.StringToHash("Idle");
		_shootHash=Animator.StringToHash("Shoot");
		_moving=Animator.StringToHash ("Moving");
		_standing=Animator.StringToHash("Standing");

	}
}
