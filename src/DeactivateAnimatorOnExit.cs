/*
 * Switches off the whole Animator as soon as the state carrying this behaviour is left.
 */
using UnityEngine;

public class DeactivateAnimatorOnExit : StateMachineBehaviour {
	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.enabled = false;
	}
}
