/*
 * Plays clip once through the animator's parent AudioSource each time this animation state is
 * entered.
 */
using UnityEngine;

public class StateSound : StateMachineBehaviour
{

	public AudioClip clip;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponentInParent<AudioSource>().PlayOneShot( clip );
	}
}
