/*
 * Static helpers for ellipse layout and child queries. GetOnCirclePos finds the point on an
 * axis-aligned ellipse at a given angle and uses GetDegQuadrant to choose the signs. The child
 * helpers count or list the active direct children of a Transform.
 */
using UnityEngine;


using System.Collections.Generic;


public static class UnityTools {

    #region 坐标系转换 椭圆运算 数学排布节点计算算法
    // 判断角度是哪个象限的
    public static E_QuadrantType GetDegQuadrant(float deg) {
        // C# % keeps the sign of the dividend, so -30 stays -30 and 450 becomes 90. The checks
        // therefore cover both signed ranges, and a shared boundary such as 90 goes to the earlier
        // branch.
        float offDeg = deg % 360;
        // -360度 < d < -270度 | 0度 < d < 90度
        if (offDeg >= 0 && offDeg <= 90 || (offDeg >= -360 && offDeg <= -270) )
        {
            return E_QuadrantType.First;
        }
        // 90度 < d < 180度 | -270度 < d < -180度
        else if ((offDeg >= 90 && offDeg <= 180) || (offDeg >= -270 && offDeg <= -180))
        {
            return E_QuadrantType.Second;
        }
        // 180度 < d < 270度 | -180度 < d < -90度
        else if ((offDeg >= 180 && offDeg <= 270) || (offDeg >= -180 && offDeg <= -90))
        {
            return E_QuadrantType.Third;
        }
        // 270度 < d < 360度 | -90度 < d < 0度
        else if ((offDeg >= 270 && offDeg <= 360) || (offDeg >= -90 && offDeg <= 0))
        {
            return E_QuadrantType.Fourth;
        }
        return E_QuadrantType.First;
        
    }

    // 判断角度是哪个象限的
    public static E_QuadrantType GetRadQuadrant(float rad) {
        return GetDegQuadrant(rad * Mathf.Rad2Deg);
    }

    // 第一象限的是正 剩下往下走都是负数
    public static Vector2 GetOnCirclePos(float a, float b, float deg, float x1 = 0, float y1 = 0)
    {
        // 取绝对值 符号之后按象限决定
        float absTan = Mathf.Abs(Mathf.Tan(Mathf.Deg2Rad * deg));        
        // 椭圆方程求交点
        float x0 = a * b / (Mathf.Pow(Mathf.Pow(a * absTan, 2) + Mathf.Pow(b, 2), 0.5f));
        float y0 = x0 * absTan;

        // 计算出来后要按象限了
        switch (GetDegQuadrant(deg)) {
            case E_QuadrantType.First: return new Vector2(x1 + x0, y1 + y0);
            case E_QuadrantType.Second: return new Vector2(x1 - x0, y1 + y0);
            case E_QuadrantType.Third: return new Vector2(x1 - x0, y1 - y0);
            case E_QuadrantType.Fourth: return new Vector2(x1 + x0, y1 - y0);
        }

        return Vector2.zero;
    }



    // 象限枚举
    public enum E_QuadrantType {
        First = 0,
        Second,
        Third,
        Fourth
    }
    #endregion

    // 父物体下激活的孩子数量
    public static int GetActiveChildCount(Transform parent) {
        int retCount = 0;
        for (int i = 0; i < parent.childCount; i++) {
            // activeSelf reads each child's own flag, not whether it is active in the hierarchy,
            // and only direct children are counted.
            if (parent.GetChild(i).gameObject.activeSelf) {
                retCount++;
            }
        }
        return retCount;
    }

    // 父物体下激活的孩子
    public static List<Transform> GetActiveChild(Transform parent) {
        List<Transform> listRet = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++) {
            Transform trans = parent.GetChild(i);
            if (trans.gameObject.activeSelf) {
                listRet.Add(trans);
            }
        }

        return listRet;
    }


}
