namespace ETModel
{
	public enum E_GroupType
	{
		/// <summary>
		/// Invalid is -1, so a default value is Friend.
		/// </summary>
		Invalid = -1,		// 无效值
		Friend = 0,			// 友方
		Enemy,				// 敌方
		Neutral,			// 中立
	}
}
