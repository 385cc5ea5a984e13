/*
 * Drives a first-person rigidbody by writing its velocity directly on each physics step. Forward
 * speed comes from the vertical input axis and the walk/run state, and strafing comes from the
 * static _horizontalInput. A downward raycast keeps grounded up to date, and grounded gates
 * jumping. Friction is switched between two materials, and extra gravity is added on every step.
 */
using UnityEngine;using System.Collections;using UnityStandardAssets.CrossPlatformInput;
public class FPSController : MonoBehaviour
{


    [SerializeField]
    float _walkSpeed;
    [SerializeField]
    float _runSpeed;
    [SerializeField]
    float _strafeSpeed;
    [SerializeField]
    float _jumpSpeed;
    [SerializeField]
    bool _walking;
    /// <summary>
    /// This is read as the strafe axis. Nothing in this class writes it, so it stays 0 until set
    /// from outside.
    /// </summary>
    public static float _horizontalInput = 0;

    CapsuleCollider _localCapsuleCollider;

    Ray _localRay;

    Rigidbody _localRigidBody;

    Vector2 _input;



    bool _localWalkorRun;


    [SerializeField]
    private AdvancedCharacterControllerSettings _localCharacterControllerSettings = new AdvancedCharacterControllerSettings();

    [System.Serializable]
    public class AdvancedCharacterControllerSettings
    {
        public float _gravityMultiplier;
        public PhysicMaterial _zeroFrictionMaterial;
        public PhysicMaterial _highFrictionMaterial;
    }



    void Start()
    {

        _localCapsuleCollider = GetComponent<CapsuleCollider>();
        _localRigidBody = GetComponent<Rigidbody>();
        grounded = true;
    }


    void FixedUpdate()
    {



        _localWalkorRun = Input.GetKey(KeyCode.LeftShift);

        // _walking picks the default gait. With _walking true, Left Shift gives run speed. With
        // _walking false, Left Shift gives walk speed instead.
        float localSpeed = _walking ? _localWalkorRun ? _runSpeed : _walkSpeed : _localWalkorRun ? _walkSpeed : _runSpeed;

        _localRay = new Ray(transform.position, -transform.up);


        // Ground is only rechecked while already grounded or while vertical speed is below 0.1.
        // During the rising part of a jump grounded stays false, so the ray cannot snap it back
        // too early.
        if (grounded || _localRigidBody.velocity.y < 0.1f)
        {

            // The ray reaches 0.7 of the capsule height from the transform's position. Any hit on
            // a non-trigger collider counts as ground.
            RaycastHit[] hits = Physics.RaycastAll(_localRay, _localCapsuleCollider.height * .7f);
            float nearest = Mathf.Infinity;

            grounded = false;

            for (int i = 0; i < hits.Length; i++)
            {

                if (!hits[i].collider.isTrigger && hits[i].distance < nearest)
                {
                    grounded = true;
                    nearest = hits[i].distance;


                }
            }

        }

        // Setting the veri values according to platform.

        float verticalAxis = CrossPlatformInputManager.GetAxis("Vertical");



        //End.
        _input = new Vector2(_horizontalInput, verticalAxis);


        Vector3 velocity = transform.forward * _input.y * localSpeed + transform.right * _input.x * _strafeSpeed;


        float verticalVelocity = _localRigidBody.velocity.y;
        bool jump = Input.GetButton("Jump");

        if (grounded && jump)
        {
            // The jump adds to the current vertical speed rather than replacing it. Clearing
            // grounded blocks another jump on the next step while the button is still held.
            verticalVelocity += _jumpSpeed;
            grounded = false;
        }

        _localRigidBody.velocity = velocity + transform.up * verticalVelocity;


        // Zero friction while moving or airborne stops the capsule from catching on surfaces. High
        // friction when idle on the ground keeps it from sliding down slopes.
        if (velocity.magnitude > 0f || !grounded)
        {

            _localCapsuleCollider.material = _localCharacterControllerSettings._zeroFrictionMaterial;

        }
        else
        {
            _localCapsuleCollider.material = _localCharacterControllerSettings._highFrictionMaterial;
        }

        // Gravity already applies once through the rigidbody. This adds multiplier-1 more, so a
        // multiplier of 2 doubles it and 1 adds nothing.
        _localRigidBody.AddForce(Physics.gravity * (_localCharacterControllerSettings._gravityMultiplier - 1));

    }
    /// <summary>
    /// Returns whether Left Shift was held on the last physics step.
    /// </summary>
    public bool getWalkingStatus
    {
        get
        {
            return _localWalkorRun;
        }
    }



    public bool grounded
    {
        get;
        private set;
    }
}
