/*
 * Tilts the weapon in response to touch drag each LateUpdate, easing toward the target angle, and
 * consumes the drag values so the weapon drifts back to rest once dragging stops.
 */
using UnityEngine;

public class WeaponMovements : MonoBehaviour {

    [SerializeField]
    private float _weaponMovementAmplitude;
    [SerializeField]
    private float _smoothingSpeed;
	
	// Update is called once per frame
	void LateUpdate () {
        weaponMovement();
	}

    void weaponMovement() {
        // Reads keys "Mouse X" and "Mouse Y", so TouchZone's axis names must be set to exactly
        // these.
        float mouseXAxis = TouchZone._touchPointer["Mouse X"];
        float mouseYAxis = TouchZone._touchPointer["Mouse Y"];

        float weaponRotationYAxis = 0;
        float weaponRotationXAxis = 0;

        // Input of size 0.1 or less counts as no movement; otherwise yaw is the negated input
        // times amplitude, so amplitude 2 and input -3 give 6 degrees.
        if(Mathf.Abs(mouseXAxis)>0.1f)
        {
            if(mouseXAxis<0)
            {
                weaponRotationYAxis = _weaponMovementAmplitude * Mathf.Abs(mouseXAxis);
            }
            else {
                weaponRotationYAxis =-_weaponMovementAmplitude * Mathf.Abs(mouseXAxis);
            }
        }
        else
        {
            weaponRotationYAxis = 0;
        }

        if(Mathf.Abs(mouseYAxis)>0.1f)
        {
            if(mouseYAxis<0)
            {
                weaponRotationXAxis = -_weaponMovementAmplitude * Mathf.Abs(mouseYAxis);

            }
            else {


                weaponRotationXAxis =_weaponMovementAmplitude * Mathf.Abs(mouseYAxis);
            }
           
        }
        else
        {
            weaponRotationXAxis = 0;
        }

        Quaternion _finalWeaponRotation = Quaternion.Euler(weaponRotationXAxis, weaponRotationYAxis, 0);
        transform.localRotation = Quaternion.Slerp(
            transform.localRotation,
            _finalWeaponRotation,
            Time.deltaTime * _smoothingSpeed
            );

        // Zeroing after use means each drag delta moves the weapon target for one frame only.
        TouchZone._touchPointer["Mouse X"] = 0;
        TouchZone._touchPointer["Mouse Y"] = 0;
    }
}
