/*
 * When an animator state with this behaviour is entered and sound is enabled, it plays the coin
 * jump-and-rotation clip once through the parent AudioSource.
 */
using DG.Tweening;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;

public class coin_rotation_Anim : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (AudioManager.isSoundEnabled)
        {
            animator.GetComponentInParent<AudioSource>().PlayOneShot(GamePlaySounds.instance.CoinJumpNRotation);
        }
    }
}
