using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 循环更换天空盒脚本
/// </summary>
public class ListSkybox : MonoBehaviour
{
    /// <summary>
    /// 天空盒列表
    /// </summary>
    public List<Material> sky;

    /// <summary>
    /// Start does no work, and the sky list is only a serialized public field.
    /// </summary>
    private void Start()
    {

    }
}
