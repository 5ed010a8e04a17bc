namespace ETModel
{
    public class NetOuterComponent : Component
    {
    }
}
