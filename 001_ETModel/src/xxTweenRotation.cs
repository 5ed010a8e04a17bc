/*
 * Rotates the transform from the from Euler angles to the to angles over time seconds, once,
 * looping or ping-ponging. Update advances a 0 to 1 factor, wraps or reflects it by style, and
 * Sample eases it through animationCurve before OnUpdate builds the rotation.
 */
using UnityEngine;

public class xxTweenRotation : MonoBehaviour
{
  public Vector3 from;

  public Vector3 to;

  public float time;

  public Style type;

    private AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

  /// <summary>
  /// False selects per-axis Euler interpolation in OnUpdate; true selects Slerp between the two
  /// rotations.
  /// </summary>
  private bool quaternionLerp = false;

  private float mDuration;

  private float mFactor;

  private float mAmountPerDelta = 1000f;

  public bool worldSpace = false;

  public Quaternion value
  {
    get
    {
      if (this.worldSpace)
        return this.transform.rotation;
      return this.transform.localRotation;
    }
    set
    {
      if (this.worldSpace) 
        this.transform.rotation = value;
      else 
        this.transform.localRotation = value;
    }
  }

  public float amountPerDelta
  {
    get
    {
      if (this.mDuration != this.time)
      {
        this.mDuration = this.time;
          // Rate is 1/time per second, or 1000 if time is not positive, with the old sign kept so
          // ping-pong direction survives: time 4 gives 0.25.
          this.mAmountPerDelta = Mathf.Abs(this.time > 0f ? 1f / this.time : 1000f) * Mathf.Sign(this.mAmountPerDelta);
      }
      return this.mAmountPerDelta;
    }
  }

  private void Start()
  {
  }

  private void Update()
  {
    this.mFactor += this.amountPerDelta * Time.deltaTime;
    if (this.type == Style.Once)
    {
      this.mFactor = Mathf.Clamp01(this.mFactor);
      this.Sample(this.mFactor, true);
    }
    else if (this.type == Style.Loop)
    {
      // Loop wraps past the end: 1.3 becomes 0.3, restarting near from.
      if (this.mFactor > 1f)
        this.mFactor -= Mathf.Floor(this.mFactor);
      this.Sample(this.mFactor, false);
    }
    else
    {
      if (this.type != Style.PingPong)
        return;
      if (this.mFactor > 1f)
      {
        this.mFactor = 1f - (this.mFactor - Mathf.Floor(this.mFactor));
        this.mAmountPerDelta = -this.mAmountPerDelta;
      }
      else if (this.mFactor < 0f)
      {
        this.mFactor = -this.mFactor;
        this.mFactor -= Mathf.Floor(this.mFactor);
        this.mAmountPerDelta = -this.mAmountPerDelta;
      }
      this.Sample(this.mFactor, false);
    }
  }

  public void Sample(float factor, bool isFinished)
  {
    float clamped = Mathf.Clamp01(factor);
    if (this.animationCurve != null)
      this.OnUpdate(this.animationCurve.Evaluate(clamped), isFinished);
    else
      this.OnUpdate(clamped, isFinished);
  }

  private void OnUpdate(float factor, bool isFinished)
  {
        // Per-axis lerp works on raw angles, so from y 0 to y 360 spins a full turn and reaches
        // 180 at factor 0.5; Slerp takes the shortest arc instead.
        this.value = quaternionLerp ? Quaternion.Slerp(Quaternion.Euler(this.from), Quaternion.Euler(this.to), factor) : Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}
}
