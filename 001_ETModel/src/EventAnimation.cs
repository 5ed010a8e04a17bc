/*
 * Adds an event at the end of the default clip that calls OnAnimationEnd, which invokes
 * AnimationEnd if it is set. Play starts that clip.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class EventAnimation : MonoBehaviour {
	
    public delegate void AnimationEndCallBack();
    public AnimationEndCallBack AnimationEnd;

    Animation anim;
    AnimationEvent animEvent;

    public void Play() {
        anim.Play();
    }

    void Awake() {
        // 获取动画
        anim = GetComponent<Animation>();

        // 创建一个AnimationEvent实例
        animEvent = new AnimationEvent();

        // 设置动画播放完成时间 和执行的方法
        animEvent.time = anim.clip.length;
        animEvent.functionName = "OnAnimationEnd";

        // 添加动画事件
        if (anim.clip.events == null || anim.clip.events.Length == 0) {
            anim.clip.AddEvent(animEvent);
        }
    }

    void OnAnimationEnd() {
        if (AnimationEnd == null) {
            return;
        }
        AnimationEnd();
    }



}
