/// <summary>
/// A 2D vector of whole numbers (fixed-point positions and directions, as VLine holds them).
/// </summary>
public struct VInt2
{
    public int x;
    public int y;
}
