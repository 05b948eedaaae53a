/*
 * When the animator enters Attack1 to Attack4, calls DelayAttackFinish on the animated object's
 * PlayerColliderScript with the attack number and a float argument: 0.26 for attacks 1 and 2, and
 * 0.46 for attacks 3 and 4. Objects without that script are skipped.
 */
using UnityEngine;

public class PlayerCombat : StateMachineBehaviour {
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Names are tested in turn and only the first match runs; states with other names do
        // nothing.
        if (stateInfo.IsName("Attack3")) {

            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null) return;

            playerColliderScript.DelayAttackFinish(3, 0.46f);
        }
        else if (stateInfo.IsName("Attack4")) {

            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null) return;

            playerColliderScript.DelayAttackFinish(4, 0.46f);
        }
        else if (stateInfo.IsName("Attack1")) {

            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null) return;

            playerColliderScript.DelayAttackFinish(1, 0.26f);
        }
        else if (stateInfo.IsName("Attack2")) {

            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null) return;

            playerColliderScript.DelayAttackFinish(2, 0.26f);
        }
    }
    
}
