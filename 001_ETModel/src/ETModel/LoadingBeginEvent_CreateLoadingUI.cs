namespace ETModel
{
    /// <summary>
    /// Shows the loading screen and starts the version check and the download behind it.
    /// </summary>
    [Event("LoadingBegin")]
    public class LoadingBeginEvent_CreateLoadingUI : AEvent
    {
        public override void Run()
        {
            UI ui = Game.Scene.GetComponent<UIComponent>().Create("UILoading");
            // Not awaited: StartAsync catches its own errors and opens the retry box.
            ui.GetComponent<UILoadingComponent>().StartAsync();
        }
    }
}
