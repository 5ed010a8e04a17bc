/*
 * Holds two ids on a GameObject, both -1 until set.
 */
using ETModel;
using UnityEngine;

public class XXUnitBind : MonoBehaviour
{
    public long ID = -1;
    public long OwnerId = -1;
}
