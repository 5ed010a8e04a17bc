namespace ETModel
{
    /// <summary>
    /// The session's roots, each created on first use. Close disposes the Scene and drops all
    /// three, so the next use starts a clean session.
    /// </summary>
    public static class Game
    {
        private static Scene scene;
        private static EventSystem eventSystem;
        private static Hotfix hotfix;

        public static Scene Scene
        {
            get
            {
                if (scene == null)
                {
                    scene = ComponentFactory.Create<Scene>();
                }
                return scene;
            }
        }

        public static EventSystem EventSystem
        {
            get
            {
                if (eventSystem == null)
                {
                    eventSystem = new EventSystem();
                }
                return eventSystem;
            }
        }

        public static Hotfix Hotfix
        {
            get
            {
                if (hotfix == null)
                {
                    hotfix = new Hotfix();
                }
                return hotfix;
            }
        }

        /// <summary>
        /// The Scene is disposed while it is still Game.Scene, so component Dispose methods that
        /// reach for it do not create a new one. The roots are dropped even if a Dispose throws.
        /// </summary>
        public static void Close()
        {
            try
            {
                if (scene != null)
                {
                    scene.Dispose();
                }
            }
            finally
            {
                scene = null;
                eventSystem = null;
                hotfix = null;
            }
        }
    }
}
