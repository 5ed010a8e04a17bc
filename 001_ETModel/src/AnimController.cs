using UnityEngine;

/// <summary>
/// Base of the animation callback receivers: the animation events call these hooks on the
/// model's object; a subclass such as XXAnimCtrl decides what each one does.
/// </summary>
public abstract class AnimController : MonoBehaviour
{
    public virtual void AnimReady() { }
    public virtual void AnimStart() { }
    public virtual void AnimRun() { }
    public virtual void AnimAttackBegin() { }
    public virtual void AnimEffect(int effectId) { }
    public virtual void AnimHit() { }
    public virtual void AnimAttackDamage(int pos, bool last) { }
    public virtual void AnimAttackEnd() { }
    public virtual void AnimEnd() { }
}
