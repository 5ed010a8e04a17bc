/*
 * Moves one Image to the next active child every duration seconds, re-parenting it, drawing it
 * last and placing it at the child's origin. With only one active child it toggles the image on
 * and off instead, so it blinks in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flicking : MonoBehaviour {

    public Image imageRes;
    public float duration = 0.1f;
    List<Transform> listTrans = new List<Transform>();

    int oldCount;
    float timer;
    int currentIndex;

	// Use this for initialization
	void Awake () {
        listTrans = UnityTools.GetActiveChild(transform);
        oldCount = listTrans.Count;
        timer = 0;
        currentIndex = 0;
	}
	
	void Update () {

        if (oldCount != UnityTools.GetActiveChildCount(transform)) {
            listTrans = UnityTools.GetActiveChild(transform);
        }

        // 计时自加
        timer += Time.deltaTime;
        
        if (timer >= duration) {
            if (listTrans.Count == 0) {
                return;
            }
            
            if (listTrans.Count == 1) {
                imageRes.enabled = !imageRes.enabled;
            }
            else {
                imageRes.enabled = true;
            }
            timer = 0;
            currentIndex++;
            // Wraps back to 0. The index advances before use, so the first move goes to the second
            // active child.
            if (currentIndex >= listTrans.Count) {
                currentIndex = 0;
            }

            Transform currentParent = listTrans[currentIndex];
            imageRes.transform.SetParent(currentParent);
            imageRes.transform.SetAsLastSibling();
            imageRes.transform.localPosition = Vector3.zero;
        }
	}
}
