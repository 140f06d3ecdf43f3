/*
 * Ties the current animator state's playback position to the animator's "anim_progress" float on
 * every state update.
 */
using UnityEngine;

public class anim_progress : StateMachineBehaviour
{
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float progress = animator.GetFloat("anim_progress");

        // Values of 1 or more are held at 0.999, which keeps the state just before its end.
        if (progress >= 1.0f) {
            progress = 0.999f;
        }

        animator.ForceStateNormalizedTime(progress);
    }
}
