namespace ETModel
{
    public class MessageDispatherComponent : Component
    {
    }
}
