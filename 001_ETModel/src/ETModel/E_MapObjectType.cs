namespace ETModel
{
    /// <summary>
    /// Pathfinding kinds come first. A default value is Player, not Invalid.
    /// </summary>
    public enum E_MapObjectType
    {
		Invalid = -1,

        // 可寻路类型
        Player,			// 玩家
        Monster,		// 怪物

		// 不需要寻路类型
		Trigger,		// 地图触发器
		Transfer,		// 传送点
    }
}
