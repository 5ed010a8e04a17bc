/*
 * Runs the client's start-up without a player. It handles the hot-update arguments, points the
 * host at the model folder, and builds the scene objects that the start code looks up by name. It
 * then advances 1/30 s frames and, after each one, checks a fixed chain of start-up steps in
 * order, logging each as it completes and pressing the download dialog's button whenever it
 * appears. The exit code is 0 only when every step was seen before the frame limit or a quit
 * request.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The host's part of the client's start: the paths, the screen and the scene objects that the
    /// code finds by name, then frames until the hot-update code has been entered, then quit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: the most frames to run (600), and "--hot-update url" to patch from the patch
        /// server at url first (the host then accepts the download dialog as a player would).
        /// </summary>
        public static int Main(string[] args)
        {
            // IndexOf gives -1 when the flag is absent; the url must follow the flag.
            int hotUpdate = Array.IndexOf(args, "--hot-update");
            if (hotUpdate >= 0)
            {
                Define.IsHotUpdate = true;
                PathHelper.PatchServerUrl = args[hotUpdate + 1];
                // Drops the flag and its url so the frame count, if given, is args[0] again, e.g.
                // [--hot-update, url, 300] becomes [300].
                args = args.Where((arg, i) => i != hotUpdate && i != hotUpdate + 1).ToArray();
            }
            // int.Parse throws on a count that is not a whole number.
            int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 600;
            string root = FindRoot();
            Setup(root, Path.Combine(root, "run", "persistent"));
            Init init = BuildScene();
            Log.Debug("host: scene built, Init waits for the splash");

            Step[] steps = Steps(init);
            int next = 0;
            // next is the first step not yet seen; the loop stops at maxFrames, when every step
            // has been seen, or when the host asks to quit.
            for (int frame = 0; frame < maxFrames && next < steps.Length && !Host.QuitRequested; frame++)
            {
                Host.Frame(1f / 30f);
                if (Define.IsHotUpdate && UILoadingComponent.Instance != null)
                {
                    // Web requests complete in real time.
                    Thread.Sleep(33);
                }
                // Steps are checked in order, and a later one only after the earlier ones pass, so
                // several can be logged on the same frame; frames are logged counting from 1, so
                // the loop's frame 0 prints as frame 1.
                for (; next < steps.Length && steps[next].Done(); next++)
                {
                    Log.Debug($"host: frame {frame + 1}: {steps[next].Text()}");
                }
                // Looked up again on every frame, so the dialog is handled whenever it appears.
                GameObject tips = GameObject.Find("Global/UI/UILoading(Clone)/UpdateTips");
                if (tips != null)
                {
                    Log.Debug($"host: frame {frame + 1}: download dialog \"{tips.transform.Find("TextSize").GetComponent<Text>().text}\", accepted");
                    tips.GetComponent<Button>().onClick.Invoke();
                }
            }
            bool entered = next == steps.Length;
            Host.Quit();
            // A null ResourcesComponent after Quit is taken as the sign that Game.Scene was
            // disposed.
            Log.Debug($"host: quit; Game.Scene disposed: {Game.Scene.GetComponent<ResourcesComponent>() == null}");
            return entered ? 0 : 1;
        }

        /// <summary>
        /// Done is polled after each frame; Text is only called once Done has returned true, so it
        /// describes the state at that moment.
        /// </summary>
        private class Step
        {
            public Func<bool> Done;
            public Func<string> Text;
        }

        private static Step S(Func<bool> done, Func<string> text)
        {
            return new Step { Done = done, Text = text };
        }

        /// <summary>
        /// The steps of the start-up chain, as the host sees them after each frame.
        /// </summary>
        private static Step[] Steps(Init init)
        {
            // Order matters, because a step's Text may use what its own Done checked. For example,
            // CurVersionData is non-null before OpenState is read. The bundle step's ?. makes Done
            // false while the component is missing, so its Text never meets a null.
            return new[]
            {
                S(() => init.enabled, () => "splash done, Init enabled"),
                S(() => Game.Scene.GetComponent<ResourcesComponent>() != null,
                    () => $"Init.Start: screen adjustor {Init.ScreenAdjustor}, sound pool loaded, the eight components added"),
                S(() => UILoadingComponent.Instance != null,
                    () => $"LoadingBegin: UILoading shown, hint \"{GameObject.Find("Global/UI/UILoading(Clone)/TextHint").GetComponent<Text>().text}\""),
                S(() => VersionList.Instance.DictData.Count > 0 && GameNoticeConfig.Instance.DictData.Count > 0,
                    () => $"{(Define.IsHotUpdate ? "config from the patch server" : "local config read")}: {VersionList.Instance.DictData.Count} version(s), {GameNoticeConfig.Instance.DictData.Count} notice(s)"),
                S(() => VersionList.Instance.CurVersionData != null,
                    () => $"version {XXGameVersion.GameVersion} open: {VersionList.Instance.CurVersionData.OpenState}"),
                S(() => Game.Scene.GetComponent<BundleDownloaderComponent>()?.TotalSize > 0 || Game.Scene.GetComponent<BundleDownloaderComponent>()?.Progress == 100,
                    () => $"bundle check: {Game.Scene.GetComponent<BundleDownloaderComponent>().TotalSize} bytes to fetch"),
                S(() => Game.Scene.GetComponent<MessageDispatherComponent>() != null,
                    () => "OpcodeTypeComponent and MessageDispatherComponent added"),
                S(() => Game.Hotfix.Update != null, () => "handed over to the hot-update code"),
            };
        }

        /// <summary>
        /// The folder that holds Game.sln.
        /// </summary>
        public static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public static void Setup(string root, string persistentDataPath)
        {
            Host.Reset();
            string model = Path.Combine(root, "001_ETModel");
            // The four paths are the model folder, its StreamingAssets, the given persistent
            // folder and its Resources.
            Host.SetPaths(model, Path.Combine(model, "StreamingAssets"), persistentDataPath, Path.Combine(model, "Resources"));
            Host.SetScreen(1920, 1080);
        }

        /// <summary>
        /// Global (with its ReferenceCollector, the disabled Init and the splash), Global/Camera/UICamera,
        /// Global/UI/Canvas and the joystick on it.
        /// </summary>
        public static Init BuildScene()
        {
            GameObject global = new GameObject("Global");
            // Two textures are put in the collector, each keyed and named by the same string.
            ReferenceCollector collector = global.AddComponent<ReferenceCollector>();
            foreach (string name in new[] { "img_wenhao_tongyong", "ui_ty_tud_BAI" })
            {
                collector.data.Add(new ReferenceCollectorData { key = name, gameObject = new Texture2D(64, 64) { name = name } });
            }

            Camera uiCamera = Child(Child(global, "Camera"), "UICamera").AddComponent<Camera>();
            GameObject canvas = Child(Child(global, "UI"), "Canvas");
            Canvas uiCanvas = canvas.AddComponent<Canvas>();
            // The canvas renders through the UICamera built just above.
            uiCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            uiCanvas.worldCamera = uiCamera;

            GameObject joystick = Child(canvas, "Joystick");
            // Kept inactive while its three images are assigned, so components on it wake only
            // after they are set.
            joystick.SetActive(false);
            Joystick stick = joystick.AddComponent<Joystick>();
            stick.ImageBg = Child(joystick, "Bg").AddComponent<Image>();
            stick.ImageThumb = Child(joystick, "Thumb").AddComponent<Image>();
            stick.ImageDir = Child(joystick, "Dir").AddComponent<Image>();
            joystick.SetActive(true);

            Init init = global.AddComponent<Init>();
            // Added disabled, so its start waits until something enables it; the first step waits
            // for exactly that.
            init.enabled = false;
            GameObject splash = Child(global, "Splash");
            // The splash is built inactive and activated at the end, with XXGradual already
            // holding two 64×64 sprites, each covering its whole texture with a centred pivot.
            splash.SetActive(false);
            Child(splash, "Logo").AddComponent<Image>();
            XXGradual gradual = splash.AddComponent<XXGradual>();
            gradual.uiTextures = new Sprite[2];
            for (int i = 0; i < gradual.uiTextures.Length; i++)
            {
                Texture2D texture = new Texture2D(64, 64) { name = "splash" + i };
                gradual.uiTextures[i] = Sprite.Create(texture, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            }
            splash.SetActive(true);
            return init;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            // false keeps the child's local position, rotation and scale rather than its world
            // ones.
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
