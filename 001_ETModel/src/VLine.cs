/// <summary>
/// Holds two VInt2 values, a point and a direction.
/// </summary>
public struct VLine
{
  public VInt2 point;
  public VInt2 direction;
}
