namespace ETModel
{
    /// <summary>
    /// The client's global settings, the JSON text "GlobalProto" in Resources "KV".
    /// </summary>
    public class GlobalProto
    {
        /// <summary>
        /// Answers with the game server's address.
        /// </summary>
        public string HttpUrl;
    }
}
