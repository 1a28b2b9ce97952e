/*
 * Shows the parent Beaver's wood while the attached animator state is active, and hides it again
 * when the state exits.
 */
using UnityEngine;

public class BeaverToggleWood : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponentInParent<Beaver>().ShowWood(true);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponentInParent<Beaver>().ShowWood(false);
	}
}
