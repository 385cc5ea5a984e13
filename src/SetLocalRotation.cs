/*
 * While its state runs, turns the enemy to face the player around the vertical axis. On entry it
 * schedules the enemy's shoot after its shooting interval, unless the player is dead.
 * _localEnemyReference is set by Enemy.Start, and the player and enemy transforms are read from it
 * on every entry.
 */
using UnityEngine;

public class SetLocalRotation : StateMachineBehaviour
{

    //**************************************************************//
    #region DOCUMENTATION
    /* This script is being used to fetch the player position daremonitoredly .. Can be Subjected to modification if account for better optimization was needed
     */
    //**************************************************************//
    #endregion DOCUMENTATION




    #region FIELDS
    [SerializeField]
    private float _rotationalSmoothing;

    [HideInInspector]
    public Transform _player;

    [HideInInspector]
    public Transform _enemy;

    [HideInInspector]
    public Enemy _localEnemyReference;
    #endregion FIELDS




    #region FUNCTIONS
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _player = _localEnemyReference._player;
        _enemy = _localEnemyReference.transform;
        if (!PlayerHealth._playerDeath)
            _localEnemyReference.Invoke("shoot", _localEnemyReference._shootingInterval);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        // Slerp by deltaTime times smoothing eases toward the target each frame; a factor of 5 at
        // 60 fps covers about a twelfth of the remaining angle per frame.
        Quaternion targetRotation = Quaternion.LookRotation(_player.position - _enemy.position);
        _enemy.rotation = Quaternion.Slerp(_enemy.rotation, targetRotation, Time.deltaTime * _rotationalSmoothing);
        // Pitch and roll are dropped so the enemy stays upright when the player is higher or
        // lower.
        _enemy.rotation = Quaternion.Euler(0f, _enemy.eulerAngles.y, 0f);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
    #endregion FUNCTIONS
}
