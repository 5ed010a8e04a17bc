/*
 * Declares no members, so it behaves exactly as a plain Component.
 */
namespace ETModel
{
    public class ClientFrameComponent : Component
    {
    }
}
