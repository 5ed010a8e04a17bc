/*
 * Holds an Animator disabled at the first frame of its clips until Play enables it for a set
 * number of seconds. Update counts that time down and calls Stop, which samples each clip at time
 * zero and disables the Animator again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatorPlay : MonoBehaviour {    
    private float lifeTime__;
    private Animator anim__;
    

    void Awake() {
        anim__ = GetComponent<Animator>();
        Stop();
        lifeTime__ = 0;
    }

    void Update() {        
        // lifeTime__ starts at 0, so Stop runs once on the first Update after Awake. After that
        // the value is negative and the countdown stays idle until Play sets a positive time.
        if (lifeTime__ >= 0) {
            lifeTime__ -= Time.deltaTime;
            if (lifeTime__ <= 0) {
                Stop();
            }
        }
    }

    public void Play(float time) {
        if (anim__ == null) {
            return;
        }
        anim__.enabled = true;
        lifeTime__ = time;
    }

    public void Stop() {
        if (anim__ == null) {
            return;
        }
        for (int i = 0; i < anim__.runtimeAnimatorController.animationClips.Length; i++) {
            anim__.runtimeAnimatorController.animationClips[i].SampleAnimation(gameObject, 0);
        }
        anim__.enabled = false;
    }
}
