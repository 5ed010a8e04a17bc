namespace ETModel
{
    /// <summary>
    /// Handler of an event without arguments; one instance per class, made by EventSystem.Add.
    /// </summary>
    public abstract class AEvent
    {
        public abstract void Run();
    }
}
