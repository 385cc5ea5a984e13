using UnityEngine;

public class CharacterToRest : StateMachineBehaviour
{

    //**************************************************************//
    #region DOCUMENTATION
    /* This script is being used to stop the Character From Moving And Other Proprerties
     * Of That Sort. Very Important
     */
    //**************************************************************//
    #endregion DOCUMENTATION


    [HideInInspector]
    public Enemy _localEnemyScriptReference;
    /// <summary>
    /// A large pause value keeps the unit stopped until patrol or Alert Sprint calls Resume. Needs
    /// the reference set in Enemy.Start.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _localEnemyScriptReference._localSplineMove.Pause(10000f);
    }
}
