namespace ETModel
{
    /// <summary>
    /// The address of a gate server, as the hot-update code gets it.
    /// </summary>
    public struct GateIP
    {
        public string ip { get; set; }
        public int port { get; set; }
    }
}
