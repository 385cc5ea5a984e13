/*
 * Animator state behaviour that steers an enemy's spline movement as states are entered and left.
 * Stop states pause the path and schedule a patrol, and moving states set the speed and cancel a
 * pending patrol. It relies on _localEnemyScriptReference, which Enemy.Start assigns.
 */
using UnityEngine;
using SWS;

public class AnimatorWaypointController : StateMachineBehaviour
{

    #region FIELDS
    [SerializeField]
    private float _idleInterval;

    [SerializeField]
    private float _movementSpeed;

    [SerializeField]
    private bool _stopState;

    [HideInInspector]
    public Enemy _localEnemyScriptReference;
    #endregion FIELDS




    #region FUNCTIONS
    //***********MOVEMENT DETECTOR***********//
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The Alert Sprint state always takes the moving branch, even on a behaviour flagged as a
        // stop state.
        if (_stopState && !stateInfo.IsName("Alert Sprint"))
        {
            _localEnemyScriptReference._localSplineMove.Pause(10000f);
            _localEnemyScriptReference.makeEnemyToPatrol(_idleInterval);
        }
        else
        {
            _localEnemyScriptReference._localSplineMove.ChangeSpeed(_movementSpeed);
            if (stateInfo.IsName("Alert Sprint"))
            {
                _localEnemyScriptReference._localSplineMove.Resume();
            }
            _localEnemyScriptReference.CancelInvoke("patrol");
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Leaving any state while the alert parameter is true clears a pending patrol and its
        // trigger.
        if (animator.GetBool(Hashes._alertHash))
        {
            _localEnemyScriptReference.cancelPatrolInvoke();
        }
    }
    #endregion FUNCTIONS
}
