/*
 * Drives an Animator by state name: "anim" plus an index to play, or "idle" to stop. Zero-length
 * cross-fades make each switch immediate.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class AnimationPlayer:MonoBehaviour
    {
        public void PlayAnimation(int animationIndex, bool loop)
        {
            GetComponent<Animator>().CrossFade("anim" + animationIndex,0f);
        }

        public void ForcePlayAnimation(int animationIndex, bool loop)
        {
            GetComponent<Animator>().Play("anim" + animationIndex);
        }

        public void StopAnimation()
        {
            GetComponent<Animator>().CrossFade("idle", 0f);
        }

        public void ForceStop()
        {
            GetComponent<Animator>().Stop();
        }
    }
}
