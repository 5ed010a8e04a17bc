namespace ETModel
{
	/// <summary>
	/// Values run from 0, so a default value is Move.
	/// </summary>
	public enum E_FightMoveType
	{
		Move,			// 不改变命令(击退等等)
		Stop,			// 打断当前的动作
		Force,			// 强制下达命令(强制状态)
	}
}
