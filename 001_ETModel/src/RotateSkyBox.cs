using UnityEngine;

/// <summary>
/// 旋转天空盒脚本
/// </summary>
public class RotateSkyBox : MonoBehaviour
{
    /// <summary>
    /// 旋转速度
    /// </summary>
    public float speed = 1;

    /// <summary>
    /// 旋转角度
    /// </summary>
    private float rot = 0;

    /// <summary>
    /// 天空盒
    /// </summary>
    public Skybox sky;

    /// <summary>
    /// This overwrites any Skybox assigned in the Inspector with the component on this object.
    /// </summary>
    private void Start()
    {
        //获取天空盒组件
        sky = GetComponent<Skybox>();
    }

    /// <summary>
    /// The modulo keeps the angle bounded, so 361.5 becomes 1.5. With a negative speed the angle
    /// stays negative, so -370 becomes -10.
    /// </summary>
    private void Update()
    {
        //旋转角度累计
        rot += speed * Time.deltaTime;

        //将角度控制在360度内
        rot = rot % 360f;

        //通过材质将角度值传给天空盒
        sky.material.SetFloat("_Rotation", rot);
    }
}
