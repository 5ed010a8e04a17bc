using UnityEngine;

/// <summary>
/// Scrolls the main texture of its renderer's material by USpeed and VSpeed each second, keeping
/// both offsets within one texture repeat; Pause freezes the scroll.
/// </summary>
public class xxUVRoller : MonoBehaviour
{
    public float USpeed;
    public float VSpeed;
    public bool Pause;

    private float fURoll__;
    private float fVRoll__;

    private void Start()
    {

    }

    private void Update()
    {
        if (Pause) { return; }
        // Reading Renderer.material gives this renderer its own copy of the material, so other
        // objects that share it do not scroll.
        if (GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null)
        {
            fURoll__ += USpeed * Time.deltaTime;
			// The offset wraps: a speed of 0.5 over 3 seconds gives 1.5, which becomes 0.5. A
			// negative speed keeps its sign, so its values stay between -1 and 0.
			fURoll__ %= 1;
			fVRoll__ += VSpeed * Time.deltaTime;
			fVRoll__ %= 1;

            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(fURoll__, fVRoll__);
        }

    }
}
