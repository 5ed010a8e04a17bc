/*
 * Plays every ParticleSystem and legacy Animation under this object, inactive ones included,
 * either once or looping. Start plays them once, and both modes are also available from the
 * component's context menu.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour
{
    void Start()
    {
        PlayOnce();
    }

    [ContextMenu("Play Loop")]
    public void PlayLoop()
    {
        // Setting loop before Play makes each system repeat until stopped.
        ParticleSystem[] ps = this.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var p in ps)
        {
            p.loop = true;
            p.Play();
        }

        Animation[] animations = this.GetComponentsInChildren<Animation>(true);
        foreach (var a in animations)
        {
            a.wrapMode = WrapMode.Loop;
            a.Play();
        }
    }
    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        ParticleSystem[] ps = this.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var p in ps)
        {
            p.loop = false;
            p.Play();
        }

        Animation[] animations = this.GetComponentsInChildren<Animation>(true);
        foreach (var a in animations)
        {
            a.wrapMode = WrapMode.Once;
            a.Play();
        }
    }
}
