/*
 * Two enums: head info kinds, and head tag kinds with Invalid -1.
 */
namespace ETModel
{
	public enum E_HeadInfoType
	{
		Main,				// 头顶信息
		Fight,				// 战斗信息
	}

	public enum E_HeadTagType
	{
		Invalid = -1,
		Defined = 0,
		Fight,
	}
}
