namespace ETModel
{
    /// <summary>
    /// Move states as the server sends them; 1 is Stop (Unit.Move).
    /// </summary>
    public enum E_MoveType
    {
        Start = 0,
        Stop = 1,
        Change = 2,
    }
}
