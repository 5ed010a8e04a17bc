/*
 * An empty component type; it adds no state or behaviour of its own.
 */
namespace ETModel
{
    public class SessionComponent : Component
    {
    }
}
