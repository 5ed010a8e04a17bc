/*
 * Runs the loading screen: version check, asset bundle download, then loading the hotfix assembly
 * and handing control to it. Awake binds widgets and dialogs; StartAsync loads config or fetches
 * version data, stops with a dialog if the current version is missing or closed, then calls
 * BunderDownCheck. A nonzero download size shows a tips panel whose click runs ConfirmDown;
 * otherwise ConfirmDownAsync runs at once, and both end in the bundle update and hotfix start.
 * Update copies download progress into the bar until StartLoadConfig hands the bar to
 * LoadingConfig. Failures open the message box, offering a full retry or quitting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    /// <summary>
    /// Instance holds the live component from Awake until Dispose, giving hotfix code a way to
    /// reach LoadingConfig and StartLoadConfig.
    /// </summary>
    public class UILoadingComponent : Component
    {
        public static UILoadingComponent Instance { get; private set; }

        public void Awake()
        {
            Instance = this;
            // Every widget and dialog root is fetched by key from the ReferenceCollector on the
            // UI's root object.
            var reference = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();

            this.textHint = reference.Get<GameObject>("TextHint").GetComponent<Text>();
            // typeWriter must be set before HintContent is assigned on the next line, because that
            // setter enables or disables it.
            this.typeWriter = this.textHint.GetComponent<TextTypeWriter>();
            this.HintContent = XXLoadingText.CheckResources;

			this.textVersion = reference.Get<GameObject>("TextVersion").GetComponent<Text>();
			// Shows the version stored by an earlier run that reached the end of StartAsync, or
			// empty text on a first launch.
			this.textVersion.text = PlayerPrefs.GetString("GameVersion", string.Empty);

			this.textProgress = reference.Get<GameObject>("TextProcess").GetComponent<Text>();
            this.imageProgress = reference.Get<GameObject>("ImageProcess").GetComponent<Image>();
            // textProgress and imageProgress must be bound before this; WaitState (-1) hides the
            // percent text and empties the bar.
            this.LoadProgress = WaitState;

            // A click on the tips panel calls ConfirmDown, which starts the download the user
            // agreed to.
            this.updateTips = new UpdateTips(reference.Get<GameObject>("UpdateTips"), ConfirmDown);
            this.msgBox = new MsgBox(reference.Get<GameObject>("Msg"));

            var canvas = this.GetParent<UI>().GameObject.GetComponent<Canvas>();
            // The object at Global/Camera/UICamera must exist when Awake runs; the canvas is then
            // rendered by that camera in ScreenSpaceCamera mode.
            var uiCamera = GameObject.Find("Global/Camera/UICamera").GetComponent<Camera>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = uiCamera;

            this.isLoadConfig = false;
        }

        public async System.Threading.Tasks.Task StartAsync()
        {
            try
			{
				textVersion.text = PlayerPrefs.GetString("GameVersion");
                HttpDownloader downloader = Game.Scene.GetComponent<HttpDownloader>();
                // Reuses an existing downloader, so a retry through AgainLoading does not add a
                // second one.
                if (downloader == null)
                    downloader = Game.Scene.AddComponent<HttpDownloader>();

				// Without hot update only local config is loaded, synchronously; with it, the
				// version list and then the notice are fetched in turn.
				if (!Define.IsHotUpdate)
				{
					downloader.LoadConfig();
				}
				else
				{
					await downloader.GetVsitionList();
                    await downloader.GetGameNotice();
				}
				
				// A missing entry for this client, or one with OpenState false, blocks entry: both
				// dialog buttons end the game.
				if(VersionList.Instance.CurVersionData == null || !VersionList.Instance.CurVersionData.OpenState)
				{
					msgBox.SetInfo(XXLoadingText.VersionNew, () => 
					{
						Log.Error("前往应用商店更新客户端");
						QuitGame();
					}, 
					QuitGame);
					// Returning here skips the bundle check and leaves the stored version
					// unchanged.
					return;
				}

				// BunderDownCheck reports its own errors through the message box and returns once
				// the tips panel is up or the update has run.
				await BunderDownCheck(); // 提示下载、进度条显示等
				// Stored so the next Awake shows this version before any download starts.
				PlayerPrefs.SetString("GameVersion", XXGameVersion.GameVersion);
				textVersion.text = XXGameVersion.GameVersion;
            }
            catch (Exception e)
            {
                // OK reruns the whole flow from StartAsync; Cancel quits.
                msgBox.SetInfo(XXLoadingText.LoadingFail, AgainLoading, QuitGame);
                Log.Error(e.ToString());
            } 
        }

        /// <summary>
        /// Asks the bundle downloader how many bytes are pending, then either asks the user first
        /// or updates straight away.
        /// </summary>
        async System.Threading.Tasks.Task BunderDownCheck()
        {
            try
            {
                long size = 0;
                
                this.bundleDownloaderComponent = Game.Scene.GetComponent<BundleDownloaderComponent>();
                // Reused on retry; Dispose removes it from the scene again.
                if (this.bundleDownloaderComponent == null)
                    this.bundleDownloaderComponent = Game.Scene.AddComponent<BundleDownloaderComponent>();

                await this.bundleDownloaderComponent.StartAsync();
                
                size = this.bundleDownloaderComponent.TotalSize;
                if (size > 0)
                {
                    this.textHint.gameObject.SetActive(false);
                    // Hides the bar; Update leaves it hidden while the tips panel is visible,
                    // because it returns early when updateTips.Show is true.
                    this.LoadProgress = WaitState; // 这里是想直接进入等待状态

                    string strSize = string.Empty;
                    // Sizes above 10240 bytes show in MB with two decimals, others in KB: 5242880
                    // gives 5.00MB, 8192 gives 8.00KB, 20480 gives 0.02MB.
                    if(size > 10 * 1024) // 10kb
                        strSize = $"{XXLoadingText.ResourcesSize}{(size / (double)Mathf.Pow(1024, 2)).ToString("f2")}MB";
                    else
                        strSize = $"{XXLoadingText.ResourcesSize}{(size / 1024.0).ToString("f2")}KB";
                    this.updateTips.SetInfo(strSize);
                }
                else
                {
                    // Nothing to download, so the update and hotfix start run without asking.
                    await this.ConfirmDownAsync();
                }
            }
            catch (Exception e)
            {
                msgBox.SetInfo(XXLoadingText.LoadingFail, AgainLoading, QuitGame);
                Log.Error(e.ToString());
            }
        }

        /// <summary>
        /// Runs as the tips panel's click Action, so it is async void and returns to the caller at
        /// the first await; errors are handled inside ConfirmDownAsync.
        /// </summary>
        private async void ConfirmDown()
        {
            HintContent = XXLoadingText.LoadResources;
            this.textHint.gameObject.SetActive(true);
            // LoadComplete is 0, which shows 0% and an empty bar; the tips panel is now hidden, so
            // Update starts feeding download progress.
            this.LoadProgress = LoadComplete;
            await ConfirmDownAsync();
        }

        async System.Threading.Tasks.Task ConfirmDownAsync()
        {
            try
            {
                // The hotfix assembly load, the opcode and dispatcher components and GotoHotfix
                // run only after this update completes; if it throws, none of them run and the
                // message box offers a retry.
                await this.bundleDownloaderComponent.UpdateAsync();

                Game.Hotfix.LoadHotfixAssembly();
                Game.Scene.AddComponent<OpcodeTypeComponent>();
                Game.Scene.AddComponent<MessageDispatherComponent>();

                // 获取资源及代码后加载对应逻辑(ETHotfix为代码热更部分)
                Game.Hotfix.GotoHotfix();

                this.processState = LoadComplete;
            }
            catch (Exception e)
            {
                msgBox.SetInfo(XXLoadingText.LoadingFail, AgainLoading, QuitGame);
                Log.Error(e.ToString());
            }
        }

        private void QuitGame()
        {
            Log.Debug("退出游戏");
            Application.Quit();
        }

        private void AgainLoading()
        {
            // Not awaited; StartAsync catches its own exceptions, so a failed retry reopens the
            // message box.
            StartAsync();
        }

        public override void Dispose()
        {
            // Repeat Dispose calls return here.
            if (this.IsDisposed)
                return;

            base.Dispose();

            this.textHint = null;
            this.textVersion = null;
            this.textProgress = null;
            this.imageProgress = null;
            this.updateTips = null;
            this.msgBox = null;
            this.bundleDownloaderComponent = null;
            this.processState = WaitState;
            this.isLoadConfig = false;
            // Only the bundle downloader is removed from the scene; the HttpDownloader added in
            // StartAsync stays.
            Game.Scene.RemoveComponent<BundleDownloaderComponent>();
            // Later reads of Instance get null once this component is gone.
            Instance = null;
        }

        #region 属性
        /// <summary>
        /// Negative progress means a hidden bar; LoadComplete (0) is the lowest visible value.
        /// </summary>
        private const int WaitState = -1;
        private const int LoadComplete = 0;

        /// <summary>
        /// Text ending in three ASCII dots or three middle dots is also passed to the typewriter,
        /// which is enabled only then; shorter or other text stays static. Expects non-null text,
        /// since Length is read.
        /// </summary>
        private string HintContent
        {
            set
            {
                this.typeWriter.enabled = false;
                this.textHint.text = value;
                if (value != string.Empty && value.Length >= 3)
                {
                    string ending = value.Substring(value.Length - 3, 3);
                    if (ending == "..." || ending == "···")
                    {
                        this.typeWriter.enabled = true;
                        this.typeWriter.UpdateText(value);
                    }
                }
            }
        }
        private UnityEngine.UI.Text textHint;
        private TextTypeWriter typeWriter;

        private UnityEngine.UI.Text textVersion;

        /// <summary>
        /// Negative values hide the percent and empty the bar; 0 and up show as a percent with
        /// matching fill, for example 45 shows 45% and fills 0.45.
        /// </summary>
        private int LoadProgress
        {
            set
            {
                if (value < 0)
                {
                    this.textProgress.enabled = false;
                    this.imageProgress.fillAmount = 0;
                }
                else
                {
                    this.textProgress.enabled = true;
                    this.textProgress.text = string.Format("{0}%", value);
                    this.imageProgress.fillAmount = value / 100.0f;
                }
            }
        }
        private Text textProgress;
        private Image imageProgress;

        private BundleDownloaderComponent bundleDownloaderComponent;

        private int processState = WaitState;
        /// <summary>
        /// Once true, Update stops copying download progress, so LoadingConfig alone drives the
        /// bar.
        /// </summary>
        private bool isLoadConfig;

        private UpdateTips updateTips;
        private MsgBox msgBox;
        #endregion

        // 每帧更新数据
        public void Update()
        {
            // Nothing to show before BunderDownCheck creates the downloader, or after Dispose.
            if (IsDisposed || this.bundleDownloaderComponent == null) return;

            // While either dialog is open the bar is left as it is, which keeps it hidden while
            // the tips panel waits.
            if (this.updateTips.Show || this.msgBox.Show) return;

            if(!this.isLoadConfig) // 下载资源中
                this.LoadProgress = this.bundleDownloaderComponent.Progress;
        }

        // 供热更使用
        public void LoadingConfig(float progress)
        {
            // Converts a 0 to 1 fraction to a truncated percent: 0.456 gives 45.
            this.LoadProgress = (int)(progress * 100);
            // Only an exact 1f switches the hint to LoadComplete.
            if (progress == 1f) // 下载成功
            {
                this.HintContent = XXLoadingText.LoadComplete;
            }
        }
        public void StartLoadConfig()
        {
            HintContent = XXLoadingText.LoadConfig;
            // From here on Update stops copying bundle progress, leaving the bar to LoadingConfig.
            this.isLoadConfig = true;
        }

        /// <summary>
        /// Download prompt panel: the whole root acts as one button, and a click hides the panel
        /// before running the OK action.
        /// </summary>
        private class UpdateTips
        {
            private GameObject goRoot;
            public bool Show
            {
                get { return goRoot.activeSelf; }
                set { goRoot.SetActive(value); }
            }
            private Text textSize;
            private Text textWifi;
            private Text textUpdateContent;
            private Text textBtnHint;

            private Action actionOK;

            public UpdateTips(GameObject root, Action action)
            {
                this.goRoot = root;
                this.actionOK = action;
                ReferenceCollector reference = goRoot.GetComponent<ReferenceCollector>();
                ActionHelper.Add(goRoot.GetComponent<Button>().onClick, click);
                textSize = reference.Get<GameObject>("TextSize").GetComponent<Text>();
                textWifi = reference.Get<GameObject>("TextWifi").GetComponent<Text>();
                textUpdateContent = reference.Get<GameObject>("TextUpdateContent").GetComponent<Text>();
                textBtnHint = reference.Get<GameObject>("TextBtn").GetComponent<Text>();
                textWifi.text = XXLoadingText.WifiSuggest;
                textUpdateContent.text = XXLoadingText.VersionTips;
                textBtnHint.text = XXLoadingText.LoadingContinue;

                // Starts hidden; SetInfo fills in the size text and shows it.
                this.Show = false;
            }

            public void SetInfo(string strSize)
            {
                textSize.text = strSize;
                this.Show = true;
            }

            private void click()
            {
                this.Show = false;
                this.actionOK?.Invoke();
            }
        }

        /// <summary>
        /// Two-button dialog; each SetInfo replaces both callbacks, and each button hides the box
        /// before calling its own callback, which may be null.
        /// </summary>
        private class MsgBox
        {
            private GameObject goRoot;
            public bool Show
            {
                get { return goRoot.activeSelf; }
                set { goRoot.SetActive(value); }
            }
            private Text textMsgTitle;
            private Text textMsgContent;
            private Button btnOK;
            private Button btnCancel;

            private Action actionOK;
            private Action actionCancel;

            public MsgBox(GameObject root)
            {
                this.goRoot = root;
                ReferenceCollector reference = goRoot.GetComponent<ReferenceCollector>();
                textMsgTitle = reference.Get<GameObject>("TextTitle").GetComponent<Text>();
                textMsgContent = reference.Get<GameObject>("TextContent").GetComponent<Text>();

                btnOK = reference.Get<GameObject>("BtnOK").GetComponent<Button>();
                ActionHelper.Add(btnOK.onClick, clickOK);
                btnCancel = reference.Get<GameObject>("BtnCancel").GetComponent<Button>();
                ActionHelper.Add(btnCancel.onClick, clickCancel);

                textMsgTitle.text = XXLoadingText.MagTitle;
                this.btnCancel.GetComponentInChildren<Text>().text = XXLoadingText.Cancel;
                this.btnOK.GetComponentInChildren<Text>().text = XXLoadingText.OK;

                this.Show = false;
            }

            public void SetInfo(string content, Action ok = null, Action cancel = null)
            {
                // Empty content leaves the box as it is: not shown and callbacks not replaced.
                if (content == string.Empty)
                    return;

                this.textMsgContent.text = content;
                actionOK = ok;
                actionCancel = cancel;
                this.Show = true;
            }

            private void clickOK()
            {
                this.Show = false;
                this.actionOK?.Invoke();
            }

            private void clickCancel()
            {
                this.Show = false;
                this.actionCancel?.Invoke();
            }
        }
    }
}
