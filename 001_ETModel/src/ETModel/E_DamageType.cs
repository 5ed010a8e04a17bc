namespace ETModel
{
	public enum E_DamageType
	{
		/// <summary>
		/// Invalid is -1, so a default value is PhysicalHit, not Invalid.
		/// </summary>
		Invalid = -1,
		PhysicalHit	= 0,		// 物理伤害
        MagicalHit,			// 魔法伤害
        RealHit,			// 真实伤害
        Heal,				// 治疗伤害
	}
}
