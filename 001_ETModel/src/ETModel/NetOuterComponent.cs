namespace ETModel
{
    /// <summary>
    /// The client's network to the game servers.
    /// </summary>
    public class NetOuterComponent : NetworkComponent
    {
        public NetOuterComponent()
        {
            this.MessagePacker = new ProtobufPacker();
        }
    }
}
