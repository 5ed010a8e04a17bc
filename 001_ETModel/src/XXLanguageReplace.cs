/*
 * Holds a text replacement language ID; 1000001, the default, marks it invalid.
 */
using UnityEngine;

/// <summary>
/// 语言标签，会执行替换
/// </summary>
[DisallowMultipleComponent]
public class XXLanguageReplace:MonoBehaviour
{
    const int INVAILD = 1000001;

	[Tooltip("界面Text控件文本替换ID，默认1000001(无效非法)")]
	public int LanguageID = INVAILD;
}
