/// <summary>
/// Camera behaviour states; Invalid is 0, so a new field starts there.
/// </summary>
public enum eCameraBehaviour
{
    Invalid = 0,
    Around = 1,
    MoveReady = 2,
    MoveIn = 3,

}
