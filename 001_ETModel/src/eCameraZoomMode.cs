/// <summary>
/// Zoom modes; Invalid is 0, the default for an unset field.
/// </summary>
public enum eCameraZoomMode
{
    Invalid = 0,
    ZoomIn = 1,
    ZoomOut = 2,
}
