namespace ETModel
{
    public class OpcodeTypeComponent : Component
    {
    }
}
