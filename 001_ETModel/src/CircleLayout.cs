// 扇形排布 目标是圈圈
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the active children on an ellipse of the given size, durationAngle degrees apart around
/// centerPoint. It lays them out again whenever the number of children or of active children
/// changes.
/// </summary>
public class CircleLayout : MonoBehaviour {
    public Vector2 size = Vector2.one * 100;
    public E_LayoutType layoutType;
    [Range(0, 360)]
    public float centerPoint;
    [Range(0, 360)]
    public float durationAngle;

    // 椭圆的半长半短轴長
    private float a;
    private float b;

    // 展示的孩子
    private List<Transform> listShowChild;
    private int oldChildCount;
    private int oldShowChildCount;

    void Awake() {
        OnValidate();
    }

    // 初始化显示children
    void Init() {
        listShowChild = new List<Transform>();
        oldChildCount = transform.childCount;
        oldShowChildCount = 0;

        for (int i = 0; i < oldChildCount; i++) {
            var child = transform.GetChild(i);
            if (child.gameObject.activeSelf) {
                listShowChild.Add(child);
                oldShowChildCount++;
            }
        }

        // Semi-axes are half of size; a negative component falls back to 1.
        a = size.x < 0 ? 1 : size.x / 2;
        b = size.y < 0 ? 1 : size.y / 2;
    }

    // 更新位置
    void UpdateChildPos() {
        int count = listShowChild.Count;
        for (int i = 0; i < count; i++) {
            switch (layoutType) {
                case E_LayoutType.CenterToTowSide:
                    // Centres the run on centerPoint. With 3 children, centerPoint 90 and
                    // durationAngle 30, the angles are 90 + 30 - 30i, that is 120, 90 and 60.
                    listShowChild[i].localPosition = UnityTools.GetOnCirclePos(a, b, centerPoint + (count - 1) * durationAngle / 2 - durationAngle * i);
                    break;
                case E_LayoutType.TopToBottom:
                    // Each next child sits durationAngle degrees below the previous one, starting
                    // at centerPoint.
                    listShowChild[i].localPosition = UnityTools.GetOnCirclePos(a, b, centerPoint - durationAngle * i);
                    break;
                case E_LayoutType.BottomToTop:
                    listShowChild[i].localPosition = UnityTools.GetOnCirclePos(a, b, centerPoint + durationAngle * i);
                    break;
            }


        }
    }


    #region Check Update

    // 检查是否需要更新
    bool CheckUpdate() {
        // 孩子数量变了的话
        if (transform.childCount != oldChildCount) {
            return true;
        }

        // 激活的孩子数量 和老的不同
        if (oldShowChildCount != UnityTools.GetActiveChildCount(transform)) {
            return true;
        }

        return false;
    }

    // 每帧调一下
    void Update() {
        // Only count changes trigger a new layout. Reordering children, or swapping which ones are
        // active while the count stays the same, is not detected here.
        if (CheckUpdate()) {
            OnValidate();
        }
    }

    #endregion

    // 初始化 及 值改变时被调用
    void OnValidate() {
        // Init must run first, because it rebuilds the active-child list and the semi-axes that
        // UpdateChildPos reads.
        Init();
        UpdateChildPos();
    }


    // 排布类型
    public enum E_LayoutType {
        CenterToTowSide = 0, // 中间开始两边排布
        TopToBottom,            // 竖向向下排布
        BottomToTop,             // 竖向向上排布
    }


}
