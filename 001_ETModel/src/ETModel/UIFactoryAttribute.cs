namespace ETModel
{
    /// <summary>
    /// Marks the IUIFactory that builds the UI of this type name.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class UIFactoryAttribute : BaseAttribute
    {
        public string Type { get; }

        public UIFactoryAttribute(string type)
        {
            this.Type = type;
        }
    }
}
