namespace ETModel
{
    /// <summary>
    /// The root entity of a session (Game.Scene); the global components hang on it.
    /// </summary>
    public sealed class Scene : Entity
    {
    }
}
