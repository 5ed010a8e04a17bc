/*
 * Relays AnimController callbacks to public delegate fields, so other code can react to animation
 * stages by assigning handlers. Each override calls its matching delegate with the same arguments
 * and does nothing when no handler is assigned.
 */
using System;
using UnityEngine;

public class XXAnimCtrl : AnimController
{
	/// <summary>
	/// These are public delegate fields: assigning with = replaces earlier handlers, while += adds
	/// to them.
	/// </summary>
	public Action Ready;
    public Action Start;
    public Action Run;
    public Action AttackBegin;
    public Action<int> PlayEffect;
    public Action PlayHitEffect;
    /// <summary>
    /// Receives both AnimAttackDamage arguments unchanged.
    /// </summary>
    public Action<int, bool> AttackDamage;
    public Action AttackEnd;
    public Action End;


    public override void AnimReady()
    {
		if(Ready == null)
		{
			return;
		}

		Ready();
    }

    public override void AnimStart()
    {
        if (Start == null)
        {
            return;
        }

        Start();
    }

    public override void AnimRun()
    {
        if (Run == null)
        {
            return;
        }

        Run();
    }

    public override void AnimAttackBegin()
    {
        if (AttackBegin == null)
        {
            return;
        }

        AttackBegin();
    }

    public override void AnimEffect(int effectId)
    {
        if (PlayEffect == null)
        {
            return;
        }

        PlayEffect(effectId);
    }

    public override void AnimHit()
    {
        if (PlayHitEffect == null)
        {
            return;
        }

        PlayHitEffect();
    }

    public override void AnimAttackDamage(int pos, bool last)
    {
        if (AttackDamage == null)
        {
            return;
        }

        AttackDamage(pos, last);
    }

    public override void AnimAttackEnd()
    {
        if (AttackEnd == null)
        {
            return;
        }

        AttackEnd();
    }

    public override void AnimEnd()
    {
        if (End == null)
        {
            return;
        }

        End();
    }
}
