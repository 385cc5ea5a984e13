/*
 * On entering its state, sets one animator trigger picked at random from the configured names,
 * each equally likely.
 */
using UnityEngine;

public class ShootingDecision : StateMachineBehaviour
{
    #region FIELDS
    [SerializeField]
    private string[] _shootingOptions;
    #endregion FIELDS


    #region FUNCTIONS
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        animator.SetTrigger(_shootingOptions[UnityEngine.Random.Range(0, _shootingOptions.Length)]);
    }
    #endregion FUNCTIONS
}
