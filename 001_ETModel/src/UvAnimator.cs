/*
 * Scrolls the main texture offset of this object's renderer material each frame by speed times
 * Direction.
 */
using UnityEngine;

public class UvAnimator : MonoBehaviour
{
    public float SpeedX;
    public float SpeedY;
    public float Direction;
    private Material material;
    private float deltX;
    private float deltY;

	void Start ()
	{
        this.material = this.GetComponent<Renderer>().material;
	}
	
	void Update ()
	{
	    if (this.material)
	    {
            // Offsets accumulate without wrapping; SpeedX 0.5 with Direction 1 moves x by 0.5 per
            // second, and Direction -1 reverses it.
            deltX += this.SpeedX * Time.deltaTime * Direction;
            deltY += this.SpeedY * Time.deltaTime * Direction;
	        this.material.SetTextureOffset("_MainTex", new Vector2(deltX, deltY));
	    }
	}
}
