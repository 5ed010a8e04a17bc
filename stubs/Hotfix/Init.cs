// Stand-in for the hot-update code (see README.md): the entry point the client hands over to.
using ETModel;

namespace ETHotfix
{
    public static class Init
    {
        /// <summary>
        /// Entered by ETModel.Hotfix.GotoHotfix; hooks the frame and quit calls, as the hot-update code does.
        /// </summary>
        public static void Start()
        {
            Log.Debug("ETHotfix.Init.Start: hot-update code entered");
            Game.Hotfix.Update = () =>
            {
            };
            Game.Hotfix.OnApplicationQuit = () =>
            {
                Log.Debug("ETHotfix.Init: application quits");
            };
        }
    }
}
