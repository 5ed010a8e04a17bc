/*
 * Deactivates the object in Start and schedules DelayFunc after delayTime seconds to reactivate it
 * and its children.
 */
using UnityEngine;

public class Delay : MonoBehaviour {
    public float delayTime = 1f;
	// Use this for initialization
	void Start () {
        gameObject.SetActiveRecursively(false);
        Invoke("DelayFunc",delayTime);
	}

    void DelayFunc()
    {
        gameObject.SetActiveRecursively(true);
    }
}
