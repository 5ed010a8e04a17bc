/*
 * Each frame, finds a SkeletonGraphic on this object or its children and sets its color to
 * ChangeColor if the two differ.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ChangeSkeletonColor : MonoBehaviour {

    public Color ChangeColor = Color.black;

	void Update () {
        SkeletonGraphic sg = gameObject.GetComponentInChildren<SkeletonGraphic>();
        if (sg == null) {
            return;
        }

        if (ChangeColor != sg.color) {
            sg.color = ChangeColor;
        }
	}
}
