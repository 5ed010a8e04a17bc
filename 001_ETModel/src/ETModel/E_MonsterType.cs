namespace ETModel
{
	/// <summary>
	/// A default value is Monster; Summon is 3.
	/// </summary>
	public enum E_MonsterType
	{
		Monster,				// 小怪
		Elite,					// 精英怪
		Boss,					// Boss
		[Describe("小怪管理器生成的")]Summon,// 召唤生成
	}
}
