/*
 * Turns emission off on every child particle system in Awake, then one frame later turns it back
 * on and restarts each system and its children from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class xxParticleThreadFix : MonoBehaviour {
    ParticleSystem[] systems;
    void Awake()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = false;
            
        }
        StartCoroutine(WaitFrame());
    }
    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }

}
