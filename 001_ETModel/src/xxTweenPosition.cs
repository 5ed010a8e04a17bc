/*
 * Moves the transform between pointStart and pointEnd over time seconds, once, looping or
 * ping-ponging. Update advances a 0 to 1 factor by amountPerDelta, wraps or reflects it by style,
 * and Sample eases it through animationCurve before OnUpdate interpolates the position.
 */
using UnityEngine;

public class xxTweenPosition : MonoBehaviour
{
  public Vector3 pointStart;

  public Vector3 pointEnd;

  public float time;

  public Style type;

    private AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

  private float mDuration;

  private float mFactor;

  private float mAmountPerDelta = 1000f;

  public bool worldSpace = false;

  public float amountPerDelta
  {
    get
    {
      if (this.mDuration != this.time)
      {
        this.mDuration = this.time;
        // Rate is 1/time per second, or 1000 if time is not positive, keeping the current sign so
        // a ping-pong direction survives a time change: time 2 gives 0.5.
        this.mAmountPerDelta = Mathf.Abs(this.time > 0f ? 1f / this.time : 1000f) * Mathf.Sign(this.mAmountPerDelta);
      }
      return this.mAmountPerDelta;
    }
  }

  public Vector3 value
  {
    get
    {
      return this.worldSpace ? this.transform.position : this.transform.localPosition;
    }
    set
    {
      if (this.worldSpace) 
        this.transform.position = value;
      else 
        this.transform.localPosition = value;
    }
  }

  private void Update()
  {
    this.mFactor += this.amountPerDelta * Time.deltaTime;

    if (this.type == Style.Once)
    {
      // Once clamps at 1 and keeps writing the end point every frame; it never disables itself.
      this.mFactor = Mathf.Clamp01(this.mFactor);
      this.Sample(this.mFactor, true);
    }
    else if (this.type == Style.Loop)
    {
      if (this.mFactor > 1f) 
        this.mFactor -= Mathf.Floor(this.mFactor);
      this.Sample(this.mFactor, false);
    }
    else
    {
      if (this.type != Style.PingPong)
        return;
      // Reflects past the end and reverses the rate: 1.2 becomes 0.8; below zero, -0.3 becomes
      // 0.3.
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
    this.OnUpdate(this.animationCurve != null ? this.animationCurve.Evaluate(clamped) : clamped, isFinished);
  }

  private void OnUpdate(float factor, bool isFinished)
  {
    this.value = this.pointStart * (1f - factor) + this.pointEnd * factor;
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}
}
