using System;
using System.IO;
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
        public static int Main(string[] args)
        {
            int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 600;
            string root = FindRoot();
            Setup(root, Path.Combine(root, "run", "persistent"));
            Init init = BuildScene();
            Log.Debug("host: scene built, Init waits for the splash");

            bool entered = false;
            for (int frame = 0; frame < maxFrames && !Host.QuitRequested; frame++)
            {
                Host.Frame(1f / 30f);
                if (!entered && Game.Hotfix.Update != null)
                {
                    entered = true;
                    Log.Debug($"host: hot-update code running after {frame + 1} frames");
                    break;
                }
            }
            Host.Quit();
            Log.Debug(entered ? "host: quit" : "host: quit before the hand-over");
            return entered ? 0 : 1;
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
            ReferenceCollector collector = global.AddComponent<ReferenceCollector>();
            foreach (string name in new[] { "img_wenhao_tongyong", "ui_ty_tud_BAI" })
            {
                collector.data.Add(new ReferenceCollectorData { key = name, gameObject = new Texture2D(64, 64) { name = name } });
            }

            Camera uiCamera = Child(Child(global, "Camera"), "UICamera").AddComponent<Camera>();
            GameObject canvas = Child(Child(global, "UI"), "Canvas");
            canvas.AddComponent<Canvas>().worldCamera = uiCamera;

            GameObject joystick = Child(canvas, "Joystick");
            joystick.SetActive(false);
            Joystick stick = joystick.AddComponent<Joystick>();
            stick.ImageBg = Child(joystick, "Bg").AddComponent<Image>();
            stick.ImageThumb = Child(joystick, "Thumb").AddComponent<Image>();
            stick.ImageDir = Child(joystick, "Dir").AddComponent<Image>();
            joystick.SetActive(true);

            Init init = global.AddComponent<Init>();
            init.enabled = false;
            GameObject splash = Child(global, "Splash");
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
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
