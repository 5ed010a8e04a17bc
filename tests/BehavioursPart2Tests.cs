/*
 * Each test builds a few GameObjects, adds one behaviour, drives it through Host (frames of a
 * given length, sent messages, pointer events, touches or mouse state) and then asserts the
 * resulting state. xUnit creates a new instance for each fact. That means the constructor runs
 * Start.Program.Setup with a fresh temporary folder before every test, and Dispose calls Host.Quit
 * and removes that folder afterwards. The small helpers are shared by all tests: Go creates
 * parented objects, WithMaterial adds a rendered material, Set writes a field by reflection, and
 * Near compares floats with a tolerance. Expected numbers below are traced from frame counts times
 * frame lengths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ETModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The UI and scene behaviours of part 2, each on the engine stand-in through its own messages.
    /// </summary>
    public class BehavioursPart2Tests : IDisposable
    {
        /// <summary>
        /// A per-instance folder under the system temp path; the "N" Guid format gives 32 hex
        /// digits without dashes, so concurrent test instances never share a folder.
        /// </summary>
        private readonly string persistent = Path.Combine(Path.GetTempPath(), "etmodel-tests-" + Guid.NewGuid().ToString("N"));

        public BehavioursPart2Tests()
        {
            // Setup receives the root located by FindRoot plus this instance's folder as its
            // persistent path, so whatever a test writes lands in a folder that Dispose later
            // deletes.
            Start.Program.Setup(Start.Program.FindRoot(), this.persistent);
        }

        public void Dispose()
        {
            // Host.Quit runs first and the folder is deleted afterwards. The Exists check matters
            // because Directory.Delete throws DirectoryNotFoundException when the folder was never
            // created, and the true argument removes any files and subfolders written during the
            // test.
            Host.Quit();
            if (Directory.Exists(this.persistent))
            {
                Directory.Delete(this.persistent, true);
            }
        }

        /// <summary>
        /// Creates an object with the listed components. SetParent with worldPositionStays false
        /// keeps the child's local values, so a new child sits at the parent's origin instead of
        /// being offset to keep its world position.
        /// </summary>
        private static GameObject Go(string name, GameObject parent = null, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        /// <summary>
        /// Gives the object a MeshRenderer whose shared material uses the "Test" shader, so
        /// behaviours that read or write material properties have something to act on; the renderer
        /// is returned for the assertions.
        /// </summary>
        private static Renderer WithMaterial(GameObject go)
        {
            MeshRenderer r = go.AddComponent<MeshRenderer>();
            r.sharedMaterial = new Material(Shader.Find("Test"));
            return r;
        }

        /// <summary>
        /// Writes an instance field by name, public or not, through reflection on the runtime type.
        /// If no such field exists, GetField returns null and the call throws
        /// NullReferenceException, which fails the test.
        /// </summary>
        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        /// <summary>
        /// Inclusive tolerance of 0.01 either side: with an expected 0.894, any value from 0.884 to
        /// 0.904 passes.
        /// </summary>
        private static void Near(float expected, float actual)
        {
            Assert.InRange(actual, expected - 0.01f, expected + 0.01f);
        }

        /// <summary>
        /// An EventSystem with an input module, needed by the tests that drive pointer events or
        /// clicks through Host.
        /// </summary>
        private static GameObject EventSystemGo()
        {
            return Go("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem), typeof(BaseInputModule));
        }

        [Fact]
        public void SceneFadeRampsFadeAndCallsBackOnce()
        {
            SceneFade fade = Go("Fade").AddComponent<SceneFade>();
            // The test expects SceneFade to deactivate its own object as soon as it is added,
            // before any fade has been requested.
            Assert.False(fade.gameObject.activeSelf);
            fade.FadeInMat = new Material(Shader.Find("FadeIn"));
            fade.FadeColorMat = new Material(Shader.Find("FadeColor"));
            int calls = 0;
            fade.FadeIn(() => calls++);
            // One 0.25 s frame moves the fade-in _Fade value to 0.25, and exactly one blit is
            // recorded, made with the fade-in material.
            Host.Frame(0.25f);
            Near(0.25f, fade.FadeInMat.GetFloat("_Fade"));
            Assert.Same(fade.FadeInMat, Host.Blits.Single());
            // Four more 0.25 s frames bring the total to 1.25 s. The callback must have run
            // exactly once, the fade must report not working with its object inactive, and _Fade
            // must be reset to 0.
            Host.RunFrames(4, 0.25f);
            Assert.Equal(1, calls);
            Assert.False(fade.Working() || fade.gameObject.activeSelf);
            Assert.Equal(0f, fade.FadeInMat.GetFloat("_Fade"));

            // A fade-in that goes on with a colour fade, which then holds the colour.
            fade.FadeIn(() => fade.FadeColor(Color.red, () => fade.ColorForever(Color.red)));
            // After these four frames the fade-in has ended and the colour fade has only just
            // started, so its _Fade still reads 0.
            Host.RunFrames(4, 0.25f);
            Assert.Equal(0f, fade.FadeColorMat.GetFloat("_Fade"));
            // Six more frames (1.5 s) complete the colour fade. ColorForever then keeps Working
            // true and holds _Fade at exactly 1.
            Host.RunFrames(6, 0.25f);
            Assert.True(fade.Working() && fade.FadeColorMat.GetFloat("_Fade") == 1f);
        }

        [Fact]
        public void SemiMaskSetsTheChildShareInside()
        {
            GameObject cam = Go("Cam", null, typeof(Camera));
            Canvas canvas = Go("Canvas", null, typeof(Canvas)).GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = cam.GetComponent<Camera>();
            GameObject maskGo = Go("Mask", canvas.gameObject, typeof(RectTransform));
            // The mask object stays inactive while SemiMask is added and its "canvas" field is
            // filled, so the field is already set when the object becomes active.
            maskGo.SetActive(false);
            SemiMask mask = maskGo.AddComponent<SemiMask>();
            Set(mask, "canvas", canvas);
            Image child = Go("Child", maskGo, typeof(Image)).GetComponent<Image>();
            // The child is moved 50 units up inside the mask; the expected _MaskRect values below
            // depend on this offset.
            child.rectTransform.anchoredPosition = new Vector2(0, 50);
            maskGo.SetActive(true);
            // FreshChildMaterial is called before the frame, so the child's material already uses
            // the "Hidden/ImageAlpha" shader when it is read.
            mask.FreshChildMaterial();
            Host.Frame(0.1f);
            Assert.Equal("Hidden/ImageAlpha", child.material.shader.name);
            Vector4 rect = child.material.GetVector("_MaskRect");
            Near(0.5f, rect.x);
            Near(0f, rect.y);
            Near(0f, rect.z);
            Near(1f, rect.w);
        }

        [Fact]
        public void TextFlyMovesUpOrDownUntilGone()
        {
            GameObject parent = Go("Parent", null, typeof(RectTransform));
            Text template = Go("Template", parent, typeof(Text)).GetComponent<Text>();
            // Each CreateFly call adds a clone under the template's parent after the template, so
            // the clones are children 1 and 2 and the template stays child 0.
            TextFly.CreateFly(template, "5");
            TextFly.CreateFly(template, "7", false, false);
            Text up = parent.transform.GetChild(1).GetComponent<Text>();
            Text down = parent.transform.GetChild(2).GetComponent<Text>();
            // With default arguments the text gets a "+" prefix, green colour and font size 35.
            // With both flags false (line below) it stays "7" in red.
            Assert.Equal(new object[] { "+5", Color.green, 35 }, new object[] { up.text, up.color, up.fontSize });
            Assert.Equal(new object[] { "7", Color.red }, new object[] { down.text, down.color });
            Host.Frame(0.5f);
            // After 0.5 s the first clone has risen to y 0.4 and the second has fallen to -0.4,
            // while the first one's alpha has dropped to 0.375.
            Near(0.4f, up.transform.position.y);
            Near(-0.4f, down.transform.position.y);
            Near(0.375f, up.canvasRenderer.GetAlpha());
            Host.RunFrames(2, 0.5f);
            // After 1.5 s both clones are destroyed; Unity's overloaded == makes a destroyed
            // component compare equal to null.
            Assert.True(up == null && down == null);
        }

        [Fact]
        public void TextImageAutoSizeFitsAndHides()
        {
            TextImageAutoSize bubble = Go("Bubble").AddComponent<TextImageAutoSize>();
            bubble.imageBg = Go("Bg", bubble.gameObject, typeof(Image)).GetComponent<Image>();
            bubble.textContent = Go("Text", bubble.gameObject, typeof(Text)).GetComponent<Text>();
            bubble.Init();
            bubble.SetInfo("Hello");
            // The expected background size is written as three terms per axis: 80 + 55 + 15 = 150
            // wide and 32 + 40 + 20 = 92 high. The text offset (55, -40) asserted next reuses the
            // middle terms.
            Assert.Equal(new Vector2(80 + 55 + 15, 32 + 40 + 20), bubble.imageBg.rectTransform.sizeDelta);
            Assert.Equal(new Vector3(55, -40, 0), bubble.textContent.transform.localPosition);
            // Six 1 s frames later the bubble hides itself by disabling both the image and the
            // text.
            Host.RunFrames(6, 1f);
            Assert.False(bubble.imageBg.enabled || bubble.textContent.enabled);
        }

        [Fact]
        public void TextSpacingShiftsEachGlyph()
        {
            Text text = Go("Text", null, typeof(Text)).GetComponent<Text>();
            text.text = "abc";
            text.gameObject.AddComponent<TextSpacing>()._textSpacing = 10;
            Host.Frame(0.1f);
            Vector3[] v = text.canvasRenderer.GetMesh().vertices;
            float left = text.rectTransform.rect.x;
            // "abc" gives three glyph quads of four vertices each, so 12 vertices.
            Assert.Equal(12, v.Length);
            // Each glyph's first vertex moves right by its index times the spacing. Glyph 1 starts
            // at left + 17 and glyph 2 at left + 34, so every step is a 7-unit advance plus the
            // spacing of 10.
            Assert.Equal(new[] { left, left + 17, left + 34 }, new[] { v[0].x, v[4].x, v[8].x });
            // Vertex 5 is the second corner of glyph 1, 7 units to the right of its first corner
            // at left + 17.
            Assert.Equal(left + 24, v[5].x);
        }

        [Fact]
        public void TextTypeWriterRevealsAndLoops()
        {
            Text text = Go("Text", null, typeof(Text)).GetComponent<Text>();
            text.text = "Loading...";
            TextTypeWriter writer = text.gameObject.AddComponent<TextTypeWriter>();
            // Count 3 allows up to three trailing dots. Each 1 s frame adds one dot, and after the
            // full three the text drops back to no dots, as the expected list shows.
            writer.Count = 3;
            List<string> seen = new List<string>();
            for (int i = 0; i < 6; i++)
            {
                Host.Frame(1f);
                seen.Add(text.text);
            }
            Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading", "Loading.", "Loading.." }, seen);
        }

        [Fact]
        public void TowSliderMovesToTheLerp()
        {
            TowSlider slider = Go("Slider").AddComponent<TowSlider>();
            slider.imageSlider0 = Go("S0", null, typeof(Image)).GetComponent<Image>();
            slider.imageSlider1 = Go("S1", null, typeof(Image)).GetComponent<Image>();
            slider.addSpeed = 1;
            // The front image jumps straight to 20/100 = 0.2. The back image then moves toward (20
            // + 30)/100 = 0.5, reaching 0.2 + 0.3 × 0.5 = 0.35 after 0.5 s at addSpeed 1.
            slider.SetValue(20, 30, 100);
            Near(0.2f, slider.imageSlider1.fillAmount);
            Host.Frame(0.5f);
            Near(0.35f, slider.imageSlider0.fillAmount);
            // After 2 s in total the back image has stopped at 0.5 and does not overshoot.
            Host.RunFrames(3, 0.5f);
            Near(0.5f, slider.imageSlider0.fillAmount);
            // 10 + 40 again totals 50 of 100, so the back image stays at 0.5.
            slider.SetValue(10, 40, 100);
            Host.RunFrames(3, 0.5f);
            Near(0.5f, slider.imageSlider0.fillAmount);
        }

        [Fact]
        public void UnityToolsEllipseAroundCentre()
        {
            // For an ellipse with semi-axes 2 and 1, the point at 45° lies at radius 2 / sqrt(0.5
            // + 2) ≈ 1.265, and 1.265 × cos 45° ≈ 0.894 on both axes.
            Vector2 p = UnityTools.GetOnCirclePos(2, 1, 45);
            Near(0.894f, p.x);
            Near(0.894f, p.y);
            // At 135° the x sign flips. The last two arguments move the centre to (10, 20), giving
            // (9.106, 20.894).
            p = UnityTools.GetOnCirclePos(2, 1, 135, 10, 20);
            Near(10 - 0.894f, p.x);
            Near(20.894f, p.y);
            // -30° lies in the fourth quadrant, and 3.93 rad (about 225°) lies in the third.
            Assert.Equal(UnityTools.E_QuadrantType.Fourth, UnityTools.GetDegQuadrant(-30));
            Assert.Equal(UnityTools.E_QuadrantType.Third, UnityTools.GetRadQuadrant(3.93f));
            GameObject parent = Go("P");
            Go("A", parent);
            Go("B", parent).SetActive(false);
            // B is inactive, so only A is counted and returned.
            Assert.Equal(1, UnityTools.GetActiveChildCount(parent.transform));
            Assert.Equal("A", UnityTools.GetActiveChild(parent.transform).Single().name);
        }

        [Fact]
        public void UvAnimatorScrollsOffset()
        {
            GameObject go = Go("Uv");
            Renderer r = WithMaterial(go);
            UvAnimator uv = go.AddComponent<UvAnimator>();
            uv.SpeedX = 1;
            uv.SpeedY = 2;
            uv.Direction = -1;
            // 0.5 s at speeds (1, 2) with Direction -1 gives the offset (-0.5, -1).
            Host.RunFrames(2, 0.25f);
            Assert.Equal(new Vector2(-0.5f, -1f), r.material.GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void VerticalLayoutItemEffectReveals()
        {
            GameObject view = Go("View", null, typeof(ScrollRect));
            ((RectTransform)view.transform).sizeDelta = new Vector2(100, 200);
            GameObject content = Go("Content", view, typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
            List<Transform> items = new List<Transform>();
            for (int i = 0; i < 3; i++)
            {
                items.Add(Go("Item" + i, content, typeof(RectTransform)).transform);
            }
            content.AddComponent<VerticalLayoutItemEffect>();
            // The first frame keeps the items in their original order and turns off scrolling
            // while the reveal runs.
            Host.Frame(0.1f);
            Assert.Equal(new[] { "Item0", "Item1", "Item2" }, content.transform.Cast<Transform>().Select(t => t.name));
            Assert.False(view.GetComponent<ScrollRect>().enabled);
            Host.Frame(0.1f);
            // On the second frame the first item is partly shown: alpha 1/3 at a local position 20
            // units up, while the next item is still inactive, so the items appear one after
            // another.
            Near(1f / 3, items[0].GetComponent<CanvasGroup>().alpha);
            Assert.Equal(new Vector3(0, 20, 0), items[0].localPosition);
            Assert.False(items[1].gameObject.activeSelf);
            // After 2 s more, the ScrollRect, the layout group and the size fitter are all enabled
            // again, and every item is fully opaque.
            Host.RunFrames(20, 0.1f);
            Assert.True(view.GetComponent<ScrollRect>().enabled && content.GetComponent<VerticalLayoutGroup>().enabled && content.GetComponent<ContentSizeFitter>().enabled);
            Assert.All(items, t => Assert.Equal(1f, t.GetComponent<CanvasGroup>().alpha));
        }

        [Fact]
        public void WhiteLightingPulses()
        {
            GameObject go = Go("Body");
            Renderer r = WithMaterial(go);
            WhiteLighting flash = go.AddComponent<WhiteLighting>();
            flash.Renders = new[] { r };
            Host.Frame(0.01f);
            // The flash disables itself on its first frame and stays idle until Change is called.
            Assert.False(flash.enabled);
            flash.Change();
            Host.Frame(0.03f);
            // 0.03 s into the pulse the added colour's red channel is halfway at 0.5, and at 0.06
            // s it is full white.
            Near(0.5f, r.material.GetColor("_AddColor").r);
            Host.Frame(0.03f);
            Assert.Equal(Color.white, r.material.GetColor("_AddColor"));
            // Two more short frames end the pulse, and the component disables itself again.
            Host.RunFrames(2, 0.03f);
            Assert.False(flash.enabled);
        }

        [Fact]
        public void XXAnimCtrlForwards()
        {
            GameObject go = Go("Model");
            XXAnimCtrl ctrl = go.AddComponent<XXAnimCtrl>();
            List<string> calls = new List<string>();
            ctrl.PlayEffect = id => calls.Add("effect" + id);
            ctrl.AttackDamage = (pos, last) => calls.Add("damage" + pos + last);
            ctrl.End = () => calls.Add("end");
            // Animation-event messages are forwarded to the matching delegates with their
            // arguments. "AnimRun" has no delegate assigned here, so it adds nothing to the list.
            Host.SendMessage(go, "AnimEffect", 3);
            ctrl.AnimAttackDamage(2, true);
            Host.SendMessage(go, "AnimEnd");
            Host.SendMessage(go, "AnimRun");
            Assert.Equal(new[] { "effect3", "damage2True", "end" }, calls);
        }

        [Fact]
        public void XXAutoScreenSetsScaler()
        {
            // With ScreenAdjustor 0, the test expects the scaler to match height fully
            // (matchWidthOrHeight 1).
            Init.ScreenAdjustor = 0;
            CanvasScaler cs = Go("Canvas", null, typeof(Canvas), typeof(XXAutoScreen)).GetComponent<CanvasScaler>();
            // The CanvasScaler does not exist right after creation; it is added during the first
            // frame.
            Assert.Null(cs);
            Host.Frame(0.1f);
            cs = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
            Assert.Equal(CanvasScaler.ScaleMode.ScaleWithScreenSize, cs.uiScaleMode);
            Assert.Equal(CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, cs.screenMatchMode);
            Assert.Equal(1f, cs.matchWidthOrHeight);
        }

        [Fact]
        public void XXCameraFollowFollows()
        {
            XXCameraFollow follow = Go("Cam").AddComponent<XXCameraFollow>();
            follow.target = Go("Target").transform;
            follow.target.position = new Vector3(1, 2, 3);
            Host.Frame(0.1f);
            // After one frame the camera sits exactly on the target's position.
            Assert.Equal(new Vector3(1, 2, 3), follow.transform.position);
        }

        [Fact]
        public void XXControllerHitForwards()
        {
            GameObject body = Go("Body");
            XXControllerHit hit = body.AddComponent<XXControllerHit>();
            GameObject other = Go("Other", null, typeof(BoxCollider));
            List<object> seen = new List<object>();
            hit.ActionTriggerEnter = go => seen.Add(go);
            hit.ActionCollision = c => seen.Add(c.gameObject);
            // The trigger-enter delegate receives the collider's GameObject. OnTriggerExit has no
            // delegate here, and the collision delegate receives the Collision, whose gameObject
            // is the other object too, so "other" is recorded twice.
            Host.SendMessage(body, "OnTriggerEnter", other.GetComponent<Collider>());
            Host.SendMessage(body, "OnTriggerExit", other.GetComponent<Collider>());
            Host.SendMessage(body, "OnCollisionEnter", Host.CreateCollision(other, Vector3.zero, Vector3.up));
            Assert.Equal(new object[] { other, other }, seen);
        }

        [Fact]
        public void XXCopyRoundTrips()
        {
            // Text written with Copy must read back unchanged through Get.
            XXCopy.Copy("room 42");
            Assert.Equal("room 42", XXCopy.Get());
        }

        [Fact]
        public void XXDragCardReportsItsEvents()
        {
            EventSystemGo();
            GameObject card = Go("Card", null, typeof(RectTransform));
            XXDragCard drag = card.AddComponent<XXDragCard>();
            List<string> seen = new List<string>();
            drag.ActionDown = () => seen.Add("down");
            drag.ActionDrag = () => seen.Add("drag");
            drag.ActionExit = e => seen.Add("exit" + e);
            drag.ActionUp = e => seen.Add("up" + e);
            drag.ActionLongPress = s => seen.Add("long" + s);
            // The mouse button is held down so the press is treated as a held pointer while frames
            // run.
            Host.SetMouse(Vector3.zero, true);
            Host.Pointer(card, "OnPointerDown", Vector2.zero);
            Host.Pointer(card, "OnDrag", Vector2.zero);
            Host.RunFrames(3, 0.1f);
            Host.Pointer(card, "OnPointerExit", Vector2.zero);
            Host.Pointer(card, "OnDrag", Vector2.zero);
            Host.SetMouse(Vector3.zero, false);
            Host.Pointer(card, "OnPointerUp", Vector2.zero);
            Host.Frame(0.1f);
            // The first OnDrag adds nothing, and 0.3 s of holding reports a long press (True). The
            // exit reports a long-press end (False) and then exit True; the drag after the exit is
            // reported, and the release reports up True.
            Assert.Equal(new[] { "down", "longTrue", "longFalse", "exitTrue", "drag", "upTrue" }, seen);
        }

        [Fact]
        public void XXDragUIOneSwipePerTouch()
        {
            Go("Drag").AddComponent<XXDragUI>();
            List<string> seen = new List<string>();
            XXDragUI.ActionHorizontalDrag = left => seen.Add("h" + left);
            XXDragUI.ActionVerticalDrag = up => seen.Add("v" + up);
            // Two swipes from the origin, one mostly left and one mostly up. Each swipe passes
            // through a midpoint and stays on its end point for several frames.
            foreach (Vector2 end in new[] { new Vector2(-150, 20), new Vector2(10, 120) })
            {
                Host.SetTouches(new Touch { phase = TouchPhase.Began, position = Vector2.zero });
                Host.Frame(0.1f);
                Host.SetTouches(new Touch { phase = TouchPhase.Moved, position = end / 2 });
                Host.Frame(0.1f);
                Host.SetTouches(new Touch { phase = TouchPhase.Moved, position = end });
                Host.RunFrames(2, 0.1f);
                Host.SetTouches(new Touch { phase = TouchPhase.Ended, position = end });
                Host.Frame(0.1f);
            }
            // Each touch yields exactly one event despite its several Moved frames: the left swipe
            // gives horizontal True and the upward swipe gives vertical True.
            Assert.Equal(new[] { "hTrue", "vTrue" }, seen);
        }

        [Fact]
        public void XXEnterUpFiresUpOnce()
        {
            EventSystemGo();
            GameObject slot = Go("Slot", null, typeof(RectTransform));
            XXEnterUp enterUp = slot.AddComponent<XXEnterUp>();
            List<string> seen = new List<string>();
            enterUp.ActionEnter = () => seen.Add("enter");
            enterUp.ActionUp = () => seen.Add("up");
            // The first enter comes while the button is up. The second enter comes while it is
            // held and is not recorded, so only one "enter" appears.
            Host.Pointer(slot, "OnPointerEnter", Vector2.zero);
            Host.SetMouse(Vector3.zero, true);
            Host.Frame(0.1f);
            Host.Pointer(slot, "OnPointerEnter", Vector2.zero);
            Host.SetMouse(Vector3.zero, false);
            Host.Pointer(slot, "OnPointerUp", Vector2.zero);
            // Extra frames after the release must not repeat the up event.
            Host.RunFrames(2, 0.1f);
            Assert.Equal(new[] { "enter", "up" }, seen);
        }

        [Fact]
        public void XXEventTriggerDelegates()
        {
            EventSystemGo();
            GameObject button = Go("Button", null, typeof(RectTransform));
            List<string> seen = new List<string>();
            XXEventTrigger.Get(button).onClick = e => seen.Add("click" + e.position);
            // Get accepts a GameObject or a Transform and reuses the component already on the
            // object, so both delegates end up on a single XXEventTrigger.
            XXEventTrigger.Get(button.transform).onDown = e => seen.Add("down");
            Host.Pointer(button, "OnPointerDown", Vector2.zero);
            Host.Click(button, new Vector2(3, 4));
            Assert.Single(button.GetComponents<XXEventTrigger>());
            // The click delegate receives the event data, and its position is the (3, 4) passed to
            // Click.
            Assert.Equal(new[] { "down", "click" + new Vector2(3, 4) }, seen);
        }

        [Fact]
        public void XXFollowTargetPlacesOrHides()
        {
            Camera cam = Go("Main", null, typeof(Camera)).GetComponent<Camera>();
            cam.gameObject.tag = "MainCamera";
            Canvas canvas = Go("Canvas", null, typeof(Canvas)).GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = cam;
            GameObject labelGo = Go("Label", canvas.gameObject, typeof(RectTransform));
            XXFollowTarget label = labelGo.AddComponent<XXFollowTarget>();
            label.Target = Go("Target").transform;
            label.Target.position = new Vector3(0, 0, 10);
            label.UICamera = cam;
            label.Height = 5;
            // The target 10 units in front of the camera maps to the canvas origin, lifted by
            // Height 5 to (0, 5, 0).
            Host.Frame(0.1f);
            Assert.Equal(new Vector3(0, 5, 0), ((RectTransform)labelGo.transform).anchoredPosition3D);
            // Behind the camera (z -10) the whole canvas is disabled; it is re-enabled once the
            // target is in front again.
            label.Target.position = new Vector3(0, 0, -10);
            Host.Frame(0.1f);
            Assert.False(canvas.enabled);
            label.Target.position = new Vector3(0, 0, 10);
            Host.Frame(0.1f);
            Assert.True(canvas.enabled);
            // Far off to the side (x 1000) the target is outside the view, so the canvas is
            // disabled again.
            label.Target.position = new Vector3(1000, 0, 10);
            Host.Frame(0.1f);
            Assert.False(canvas.enabled);
        }

        [Fact]
        public void XXGradualFadesThenEnablesInit()
        {
            // BuildScene creates the full startup scene, including Global/Splash with XXGradual
            // and the Init component it later enables.
            Init init = Start.Program.BuildScene();
            XXGradual gradual = GameObject.Find("Global/Splash").GetComponent<XXGradual>();
            Image logo = gradual.transform.Find("Logo").GetComponent<Image>();
            // After 0.5 s the logo shows the first sprite at half alpha. The joystick and Init
            // stay off while the splash runs.
            Host.Frame(0.5f);
            Assert.Same(gradual.uiTextures[0], logo.sprite);
            Near(0.5f, logo.color.a);
            Assert.False(Joystick.Instance.Activated || init.enabled);
            // 3.5 s more (4 s in total) brings the logo to the second sprite.
            Host.RunFrames(7, 0.5f);
            Assert.Same(gradual.uiTextures[1], logo.sprite);
            // After another 4 s, Init is enabled and the splash component has been destroyed.
            Host.RunFrames(8, 0.5f);
            Assert.True(init.enabled);
            Assert.True(gradual == null);
        }

        [Fact]
        public void XXGyroscopeTiltsWithinLimits()
        {
            Host.SetGyroscope(true);
            Camera cam = Go("Main", null, typeof(Camera)).GetComponent<Camera>();
            cam.gameObject.tag = "MainCamera";
            cam.transform.localEulerAngles = new Vector3(20, 30, 0);
            XXGyroscope gyro = Go("Gyro").AddComponent<XXGyroscope>();
            Host.Frame(0.1f);
            // The gyroscope is opened after the first frame, with limits passed as one
            // comma-separated string.
            gyro.OpenGyro("-5,5,-10,10");
            Host.SetGyroRotationRate(new Vector3(2, 3, 1));
            // After 0.4 s of rotation rate (2, 3, 1) the accumulated delta is held at (5, 10, 0),
            // the upper values in the limit string. The camera's angles drop by that delta: 20 - 5
            // = 15 and 30 - 10 = 20.
            Host.RunFrames(4, 0.1f);
            Assert.Equal(new Vector3(5, 10, 0), gyro.DeltaVector3);
            Near(15, cam.transform.localEulerAngles.x);
            Near(20, cam.transform.localEulerAngles.y);
        }

        [Fact]
        public void XXLockFightCameraKeepsXY()
        {
            GameObject parent = Go("Parent");
            parent.transform.localScale = new Vector3(2, 2, 2);
            GameObject child = Go("Child", parent);
            child.transform.position = new Vector3(1, 2, 3);
            child.AddComponent<XXLockFightCamera>();
            // The parent moves to (5, 5, 5) after the lock is added. The child keeps its world x
            // and y, but its z follows the parent: 3 + 5 = 8.
            parent.transform.position = new Vector3(5, 5, 5);
            Host.Frame(0.1f);
            Assert.Equal(new Vector3(1, 2, 8), child.transform.position);
            // A local scale of 0.5 cancels the parent's scale of 2, so the child's world scale
            // stays 1.
            Assert.Equal(Vector3.one * 0.5f, child.transform.localScale);
        }

        [Fact]
        public void XXLockRotationKeeps()
        {
            GameObject parent = Go("Parent");
            GameObject child = Go("Child", parent);
            child.AddComponent<XXLockRotation>();
            parent.transform.rotation = Quaternion.Euler(0, 90, 0);
            Host.Frame(0.1f);
            // The parent turns 90° around y, but the child's world y angle stays at 0.
            Near(0, child.transform.eulerAngles.y);
        }

        [Fact]
        public void XXPressEventTriggerLongPress()
        {
            EventSystemGo();
            GameObject button = Go("Button", null, typeof(RectTransform));
            XXPressEventTrigger press = button.AddComponent<XXPressEventTrigger>();
            List<string> seen = new List<string>();
            press.onLongPress = () => seen.Add("long");
            press.onLongPressEnd = () => seen.Add("end");
            press.onClick = () => seen.Add("click");
            Host.Pointer(button, "OnPointerDown", Vector2.zero);
            // Holding the button for 0.3 s triggers the long press. On release "end" is reported,
            // and the click that follows is suppressed.
            Host.RunFrames(3, 0.1f);
            Host.Pointer(button, "OnPointerUp", Vector2.zero);
            Host.Click(button, Vector2.zero);
            Host.Pointer(button, "OnPointerDown", Vector2.zero);
            Host.Frame(0.1f);
            // A short 0.1 s press is not long; its release still reports "end", and its click is
            // passed through.
            Host.Pointer(button, "OnPointerUp", Vector2.zero);
            Host.Click(button, Vector2.zero);
            Assert.Equal(new[] { "long", "end", "end", "click" }, seen);
        }

        [Fact]
        public void XXScreenHintShowsPingAndFps()
        {
            PingComponent.Ping = 42;
            Go("Hint").AddComponent<XXScreenHint>();
            Host.Frame(0.25f);
            // The first 0.25 s frame shows the ping with one decimal and "ms", while FPS still
            // reads 0.0.
            Assert.Equal("PING:42.0ms FPS:0.0", Host.GuiLabels.Single());
            Host.RunFrames(4, 0.25f);
            // After five 0.25 s frames the label shows FPS 4.0, one label per frame.
            Assert.Equal("PING:42.0ms FPS:4.0", Host.GuiLabels.Single());
        }

        [Fact]
        public void XXSectorLayoutFans()
        {
            GameObject fan = Go("Fan", null, typeof(RectTransform));
            XXSectorLayout layout = fan.AddComponent<XXSectorLayout>();
            RectTransform[] cards = Enumerable.Range(0, 4).Select(i => (RectTransform)Go("C" + i, fan, typeof(RectTransform)).transform).ToArray();
            // Only the three active cards are laid out. The middle one sits at the origin, and the
            // outer ones are placed symmetrically.
            cards[3].gameObject.SetActive(false);
            int sorted = 0;
            layout.SortCallback = () => sorted++;
            layout.Sort();
            // The left card lies at x -250 and 32.91 below the middle, tilted 15°. The right card
            // lies at x 250 with 345° (that is, -15°).
            Near(-250, cards[0].anchoredPosition.x);
            Near(-32.91f, cards[0].anchoredPosition.y);
            Near(15, cards[0].eulerAngles.z);
            Assert.Equal(Vector2.zero, cards[1].anchoredPosition);
            Near(250, cards[2].anchoredPosition.x);
            Near(345, cards[2].eulerAngles.z);
            // Sort runs the callback once per call.
            Assert.Equal(1, sorted);
        }

        [Fact]
        public void XXSoundPoolAndPlaySound()
        {
            XXSoundPool.Instance.LoadAllSound();
            // After loading, E_SoundType.Type1 resolves to the clip named "audio_button_01".
            Assert.Equal("audio_button_01", XXSoundPool.Instance.GetAudioClip(E_SoundType.Type1).name);
            EventSystemGo();
            GameObject button = Go("Button", null, typeof(RectTransform));
            button.AddComponent<PlaySound>();
            Host.Click(button, Vector2.zero);
            Host.Frame(0.1f);
            // One click on a button with PlaySound plays that clip exactly once.
            Assert.Equal(new[] { "audio_button_01" }, Host.PlayedClips);
        }

        [Fact]
        public void SetTimeShowsLateThenDestroys()
        {
            GameObject go = Go("Effect");
            GameObject child = Go("Child", go);
            go.AddComponent<setTime>();
            // At 1.9 s the child is still hidden, by 2.1 s it is shown, and by 5.1 s the whole
            // object has been destroyed.
            Host.RunFrames(19, 0.1f);
            Assert.False(child.activeSelf);
            Host.RunFrames(2, 0.1f);
            Assert.True(child.activeSelf);
            Host.RunFrames(30, 0.1f);
            Assert.True(go == null);
        }

        [Fact]
        public void XXAutoDestroyAndAutoHide()
        {
            GameObject doomed = Go("Doomed");
            // The object should be destroyed after 0.5 s.
            doomed.AddComponent<xxAutoDestroy>().LeftTime = 0.5f;
            GameObject number = Go("Number");
            number.SetActive(false);
            // xxAutoHide is added while the object is inactive and is then activated, so its 1.1 s
            // delay starts at activation.
            number.AddComponent<xxAutoHide>().DelayTime = 1.1f;
            number.SetActive(true);
            // After 1.0 s the first object is gone and the number is still visible. After 1.4 s
            // (the next check) it has hidden itself.
            Host.RunFrames(5, 0.2f);
            Assert.True(doomed == null);
            Assert.True(number.activeSelf);
            Host.RunFrames(2, 0.2f);
            Assert.False(number.activeSelf);
            // Re-activating the object restarts the delay, so 0.2 s later it is still visible.
            number.SetActive(true);
            Host.Frame(0.2f);
            Assert.True(number.activeSelf);
        }

        [Fact]
        public void XXColorChangePlaysSteps()
        {
            GameObject go = Go("Glow");
            Renderer r = WithMaterial(go);
            r.material.color = Color.white;
            xxColorChange change = go.AddComponent<xxColorChange>();
            // A single step fades from the starting white to red over 1 s.
            change.ColorControls = new[] { new xxColorChange.ColorControl { Time = 1, Next = Color.red } };
            Host.Frame(0.5f);
            // Halfway through, at 0.5 s, the colour is midway: (1, 0.5, 0.5, 1). After 1.5 s it
            // has settled on red.
            Assert.Equal(new Color(1, 0.5f, 0.5f, 1), r.material.color);
            Host.RunFrames(2, 0.5f);
            Assert.Equal(Color.red, r.material.color);
        }

        [Fact]
        public void XXMoveAndScaleRunsThenHides()
        {
            GameObject go = Go("Pop");
            // XXMoveAndScale is added while the object is inactive, and activation starts the run
            // with the component enabled.
            go.SetActive(false);
            XXMoveAndScale pop = go.AddComponent<XXMoveAndScale>();
            pop.endPos = new Vector3(0, 10, 0);
            pop.Rate = 10;
            go.SetActive(true);
            Assert.True(pop.enabled && go.activeSelf);
            Host.Frame(0.25f);
            Near(0.55f, go.transform.localScale.x);
            // After 5.25 s in total the object has reached endPos with scale 0.1, and it has
            // disabled the component and deactivated itself.
            Host.RunFrames(20, 0.25f);
            Assert.Equal(new Vector3(0, 10, 0), go.transform.localPosition);
            Near(0.1f, go.transform.localScale.x);
            Assert.False(pop.enabled || go.activeSelf);
        }

        [Fact]
        public void XXParticleThreadFixHolds()
        {
            GameObject go = Go("Fx");
            ParticleSystem ps = Go("Ps", go, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            go.AddComponent<xxParticleThreadFix>();
#pragma warning disable 618
            Assert.False(ps.enableEmission);
            Host.Frame(0.1f);
            Assert.True(ps.enableEmission && ps.isPlaying);
#pragma warning restore 618
        }

        [Fact]
        public void XXRimLightModifyBounces()
        {
            GameObject go = Go("Rim");
            Renderer r = WithMaterial(go);
            go.AddComponent<xxRimLightModify>();
            List<float> seen = new List<float>();
            for (int i = 0; i < 5; i++)
            {
                Host.Frame(0.5f);
                seen.Add(r.material.GetFloat("_RimPower"));
            }
            // The rim power rises by 2 per 0.5 s frame, from 1 to 5, holds at 5 for one frame and
            // then falls back.
            Assert.Equal(new[] { 1f, 3f, 5f, 5f, 3f }, seen);
        }

        [Fact]
        public void XXRotateAndRotationChange()
        {
            GameObject a = Go("A");
            a.AddComponent<XXRotate>().Rotate = new Vector3(0, 9, 0);
            GameObject b = Go("B");
            b.AddComponent<xxRotationChange>().ZRotation = 90;
            // After 0.5 s the test expects 45° on the rotating object's y axis and 45° on the
            // other's z axis.
            Host.Frame(0.5f);
            Near(45, a.transform.localEulerAngles.y);
            Near(45, b.transform.localEulerAngles.z);
        }

        [Fact]
        public void XXTransformLockRestores()
        {
            GameObject go = Go("Locked");
            go.transform.localPosition = new Vector3(1, 2, 3);
            go.AddComponent<xxTransformLock>().LockLocalPosition = true;
            // The first frame records the local position (1, 2, 3) as the one to keep.
            Host.Frame(0.1f);
            go.transform.localPosition = Vector3.zero;
            go.transform.rotation = Quaternion.Euler(0, 30, 0);
            Host.Frame(0.1f);
            // Only the position is restored. The 30° rotation is left alone because just
            // LockLocalPosition is set.
            Assert.Equal(new Vector3(1, 2, 3), go.transform.localPosition);
            Near(30, go.transform.eulerAngles.y);
        }

        [Fact]
        public void XXTweensPingPong()
        {
            GameObject go = Go("Tween");
            xxTweenPosition move = go.AddComponent<xxTweenPosition>();
            move.pointEnd = new Vector3(10, 0, 0);
            move.time = 1;
            move.type = xxTweenPosition.Style.PingPong;
            xxTweenRotation turn = go.AddComponent<xxTweenRotation>();
            turn.to = new Vector3(0, 0, 80);
            turn.time = 1;
            turn.type = xxTweenRotation.Style.PingPong;
            // At 0.25 s of a 1 s ping-pong both tweens are a quarter along: x 2.5 of 10 and 20° of
            // 80°.
            Host.Frame(0.25f);
            Near(2.5f, go.transform.localPosition.x);
            Near(20, go.transform.localEulerAngles.z);
            // At 1.25 s both tweens are on the way back, three quarters along: 7.5 and 60°.
            Host.RunFrames(4, 0.25f);
            Near(7.5f, go.transform.localPosition.x);
            Near(60, go.transform.localEulerAngles.z);
        }

        [Fact]
        public void XXUVRollerWraps()
        {
            GameObject go = Go("Roll");
            Renderer r = WithMaterial(go);
            go.AddComponent<xxUVRoller>().USpeed = 1.5f;
            // 1 s at USpeed 1.5 gives 1.5, which wraps to 0.5.
            Host.RunFrames(2, 0.5f);
            Near(0.5f, r.material.mainTextureOffset.x);
        }

        [Fact]
        public void Empty4RaycastDrawsNothing()
        {
            Empty4Raycast hit = Go("Hit", null, typeof(Empty4Raycast)).GetComponent<Empty4Raycast>();
            Host.Frame(0.1f);
            // The graphic builds an empty mesh but still counts as a raycast target.
            Assert.Empty(hit.canvasRenderer.GetMesh().vertices);
            Assert.True(hit.raycastTarget);
        }

        [Fact]
        public void FlippingMirrors()
        {
            GameObject go = Go("Img", null, typeof(Image));
            ((RectTransform)go.transform).pivot = Vector2.zero;
            Flipping flip = go.AddComponent<Flipping>();
            flip.Horizontal = true;
            Host.Frame(0.1f);
            Vector3[] v = go.GetComponent<Image>().canvasRenderer.GetMesh().vertices;
            // The horizontal flip maps x to 100 - x: the bottom-left corner (0, 0) becomes (100,
            // 0), and vertex 2, the top-right corner (100, 100), becomes (0, 100).
            Assert.Equal(new Vector3(100, 0, 0), v[0]);
            Assert.Equal(new Vector3(0, 100, 0), v[2]);
        }
    }
}
