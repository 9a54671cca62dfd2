/*
 * Destroys the animated object as soon as the animator enters the state that carries this
 * behaviour.
 */
using UnityEngine;

public class DeathBehavior : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
