/*
 * On entering a state, the object named with 1 sets Star2 and the one named with 2 sets Star3, for
 * both the root and plain star names.
 */
using UnityEngine;

public class StarAnimmation : StateMachineBehaviour
{
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.gameObject.name == "Star_Animation_Root1") {
			animator.SetBool ("Star2", true);
		} else if (animator.gameObject.name == "Star_Animation_Root2") {
			animator.SetBool ("Star3", true);
		}
		if (animator.gameObject.name == "Star_Animation1") {
			animator.SetBool ("Star2", true);
		} else if (animator.gameObject.name == "Star_Animation2") {
			animator.SetBool ("Star3", true);
		}
	}

}
