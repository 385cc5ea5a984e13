using UnityEngine;

/// <summary>
/// Shooting states: entering schedules muzzle flash, sound and bullet on the owning Enemy, and
/// leaving cancels them.
/// </summary>
public class ShootingFX_Control : StateMachineBehaviour
{

    //**************************************************************//
    #region DOCUMENTATION
    /* This script is being directly linked to the individual unit and
     * has a state which is connected to the shooting animation and hence
     * called each time a shootin sequence is needed.
     */
    //**************************************************************//
    #endregion DOCUMENTATION




    //********************* FIELDS *******************//
    #region FIELD
    [SerializeField]
    private AudioClip _localAudioClip;

    [SerializeField]
    private float _awakeningTime;

    [SerializeField]
    private float _repetitionInterval;

    [SerializeField]
    private bool _repetitionStatus;

    [HideInInspector]
    public Enemy _localEnemyReference;
    #endregion FIELD




    //************** FUNCTIONS *****************//
    #region FUNCTIONS
    //***********SHOOTING PHENOMEN***********//
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // If repeating, fires at _awakeningTime and then every _repetitionInterval, otherwise
        // once. Example: 0.2 and 0.1 fire at 0.2, 0.3, 0.4 s until exit.
        _localEnemyReference.fxRepetitionProperties(_awakeningTime, _repetitionInterval, _localAudioClip, _repetitionStatus);
    }

    //***********EXIT PHENOMEN***********//
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Cancels only playFX. A single shot still pending is dropped too if the state exits
        // early.
        _localEnemyReference.killInvoke("playFX");
    }
    #endregion FUNCTIONS

}
