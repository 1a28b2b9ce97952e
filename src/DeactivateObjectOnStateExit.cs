using UnityEngine;

/// <summary>
/// A script for deactivating a object on animation state exit.
/// Add this script as a StateMachineBehaviour on an Animator.
/// </summary>
public class DeactivateObjectOnStateExit : StateMachineBehaviour
{
    /// <summary>
    /// Hides the animated object when its state ends, then asks a Reward on the same object, if
    /// any, to set its score.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);

        if (animator.GetComponent<Reward>() != null)
        {
            animator.GetComponent<Reward>().SetScore();
        }
    }
}
