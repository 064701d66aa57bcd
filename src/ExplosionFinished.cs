/*
 * Destroys the animator's GameObject on entering this state, because GetComponentInParent checks
 * the object's own Transform first.
 */
using UnityEngine;

public class ExplosionFinished : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.GetComponentInParent<Transform>().gameObject);
    }
}
