namespace ETModel
{
    /// <summary>
    /// Numbering starts at 1, so a default value of 0 matches no member.
    /// </summary>
    public enum E_MapType
    {
        Main = 1,          // 主城地图类型
        Public,            // 野外地图类型
        Dungeon,           // 副本类型
        Pvp,               // pvp竞技场
    };
}
