using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The UI and scene behaviours of part 1, each attached to a GameObject and driven by frames on
    /// the engine stand-in.
    /// </summary>
    public class BehaviourTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance gives each test its own folder, since xUnit creates a new
        /// instance of the class for every test.
        /// </summary>
        private readonly string persistent = Path.Combine(Path.GetTempPath(), "etmodel-tests-" + Guid.NewGuid().ToString("N"));

        public BehaviourTests()
        {
            Start.Program.Setup(Start.Program.FindRoot(), this.persistent);
        }

        public void Dispose()
        {
            Host.Quit();
        }

        private static GameObject Go(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            // Activity is set before parenting; tests pass active false so they can add and
            // configure components before the object first activates, and then call
            // SetActive(true).
            go.SetActive(active);
            if (parent != null)
            {
                // worldPositionStays false keeps the child's local position, rotation and scale
                // rather than preserving its world placement.
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        private static RectTransform RectGo(string name, GameObject parent, float w, float h)
        {
            // Only sizeDelta is set, so anchors and pivot keep their defaults.
            RectTransform rt = Go(name, parent).AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(w, h);
            return rt;
        }

        /// <summary>
        /// A serialized private field, as a prefab sets it.
        /// </summary>
        private static void Set(object target, string field, object value)
        {
            // GetField returns null for a misspelled or public field, so a wrong name ends in a
            // NullReferenceException rather than being silently ignored.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static Mesh MeshOf(Graphic g)
        {
            // The mesh tests read this only after a frame has run, and assert on its vertices,
            // colours and triangles.
            return g.canvasRenderer.GetMesh();
        }

        private static void Near(Vector3 expected, Vector3 actual, float eps = 0.01f)
        {
            // Compares by Euclidean distance, so the whole vector must be within eps; the failure
            // message prints both vectors.
            Assert.True(Vector3.Distance(expected, actual) < eps, expected + " != " + actual);
        }

        private static AnimationClip Clip(float length)
        {
            AnimationClip clip = new AnimationClip();
            // An empty path animates the object the Animation or Animator sits on; x rises
            // linearly from 5 at time 0 to 10 at time length, so a one-second clip gives 7.5
            // halfway.
            clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 5, length, 10));
            return clip;
        }

        [Fact]
        public void AnimatorPlayRunsTheAnimatorForItsTimeThenSamplesTheFirstFrame()
        {
            GameObject go = Go("Anim");
            Animator animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = Host.CreateAnimatorController(Clip(1));
            AnimatorPlay play = go.AddComponent<AnimatorPlay>();
            // Adding AnimatorPlay samples the clip's first frame (x = 5) before any frame runs; x
            // is then zeroed so a later sampling can be seen.
            Assert.Equal(5f, go.transform.localPosition.x);
            go.transform.localPosition = Vector3.zero;

            play.Play(2);
            // After 1.5 s of a 2 s play the animator is still enabled and x stays at the zeroed 0;
            // the frame that brings the total to 2 s disables it and x is back at the first
            // frame's 5.
            Host.RunFrames(3, 0.5f);
            Assert.True(animator.enabled);
            Assert.Equal(0f, go.transform.localPosition.x);
            Host.Frame(0.5f);
            Assert.False(animator.enabled);
            Assert.Equal(5f, go.transform.localPosition.x);
        }

        [Fact]
        public void ChangeSkeletonColorTintsTheSkeletonBelow()
        {
            GameObject go = Go("Spine");
            SkeletonGraphic sg = Go("Skeleton", go).AddComponent<SkeletonGraphic>();
            go.AddComponent<ChangeSkeletonColor>().ChangeColor = Color.red;
            // One frame is enough for the colour set on the parent to reach the SkeletonGraphic on
            // its child.
            Host.Frame(0.1f);
            Assert.Equal(Color.red, sg.color);
        }

        [Fact]
        public void CircleLayoutPlacesTheActiveChildrenOnTheEllipseAndRedoesItWhenOneHides()
        {
            // Created inactive so size and angles are set before the first activation, whose
            // layout the next three asserts check.
            GameObject go = Go("Circle", null, false);
            GameObject[] children = { Go("A", go), Go("B", go), Go("C", go) };
            CircleLayout layout = go.AddComponent<CircleLayout>();
            layout.size = new Vector2(200, 100);
            layout.centerPoint = 90;
            layout.durationAngle = 30;
            go.SetActive(true);
            // The expected points match the polar ellipse radius ab/√((b·cosθ)²+(a·sinθ)²) with a
            // = 100 and b = 50, at 120°, 90° and 60° (centerPoint 90, steps of durationAngle 30);
            // at 120° the radius is 5000/90.14 = 55.47, giving (-27.74, 48.04).
            Near(new Vector3(-27.74f, 48.04f, 0), children[0].transform.localPosition);
            Near(new Vector3(0, 50, 0), children[1].transform.localPosition);
            Near(new Vector3(27.74f, 48.04f, 0), children[2].transform.localPosition);

            // With B hidden, one frame lays the remaining two out again, mirrored about x = 0 and
            // each more than 10 from the centre.
            children[1].SetActive(false);
            Host.Frame(0.1f);
            Assert.True(children[0].transform.localPosition.x < -10 && children[2].transform.localPosition.x > 10);
            Assert.Equal(-children[0].transform.localPosition.x, children[2].transform.localPosition.x, 3);
        }

        [Fact]
        public void CustomShapeFillsItsFanAndFeedsTheOutlineMaterial()
        {
            CustomShape shape = Go("Shape").AddComponent<CustomShape>();
            shape.SetPoints(new List<Vector2> { Vector2.zero, new Vector2(0, 10), new Vector2(10, 0), new Vector2(0, -10) });
            Host.Frame(0.1f);
            // The first point is the hub and the rest form the ring, so ring points 1, 2 and 3
            // give the closed fan (0,1,2), (0,2,3), (0,3,1).
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 0, 3, 1 }, MeshOf(shape).triangles);
            Assert.Equal(new Vector3(10, 0, 0), MeshOf(shape).vertices[2]);
            // _PointsCount counts only the three ring points, and _Points[2] is the third ring
            // point (0,-10), so the hub is left out of the material's array; the outline width is
            // 4 without the test setting one.
            Assert.Equal(3, shape.material.GetInt("_PointsCount"));
            Assert.Equal(4f, shape.material.GetFloat("_OutlineWidth"));
            Assert.Equal(new Vector4(0, -10, 0, 0), shape.material.GetVectorArray("_Points")[2]);

            // A hub and two ring points make one triangle.
            shape.SetPoints(new List<Vector2> { Vector2.zero, new Vector2(0, 10), new Vector2(10, 0) });
            // SetVerticesDirty is called explicitly before the frame so the rebuild uses the new
            // points; with only two ring points there is no closing triangle back to point 1.
            shape.SetVerticesDirty();
            Host.Frame(0.1f);
            Assert.Equal(new[] { 0, 1, 2 }, MeshOf(shape).triangles);
        }

        [Fact]
        public void CustomShapeImageIgnoresClearPixelsFromStart()
        {
            CustomShapeImage image = Go("Image").AddComponent<CustomShapeImage>();
            Host.Frame(0.1f);
            // Without any setup by the test, the first frame leaves the image hit-testing only
            // pixels with alpha of at least 0.5.
            Assert.Equal(0.5f, image.alphaHitTestMinimumThreshold);
        }

        [Fact]
        public void DelayHidesItsObjectThenShowsItAfterTheDelay()
        {
            GameObject go = Go("Delayed");
            go.AddComponent<Delay>();
            // Hidden by the first frame, still hidden at 1.0 s and shown on the frame that reaches
            // 1.25 s, so the delay ends within that span.
            Host.Frame(0.25f);
            Assert.False(go.activeSelf);
            Host.RunFrames(3, 0.25f);
            Assert.False(go.activeSelf);
            Host.Frame(0.25f);
            Assert.True(go.activeSelf);
        }

        [Fact]
        public void DestroyRemovesItsObjectAfterItsLifetime()
        {
            GameObject go = Go("Short");
            go.AddComponent<Destroy>();
            // Still alive at 1.5 s and gone at 2.0 s; == is used rather than Assert.Null because a
            // destroyed engine object equals null only through the engine's overloaded operator.
            Host.RunFrames(3, 0.5f);
            Assert.False(go == null);
            Host.Frame(0.5f);
            Assert.True(go == null);
        }

        [Fact]
        public void EventAnimationCallsBackWhenItsClipEnds()
        {
            GameObject go = Go("Anim", null, false);
            EventAnimation ev = go.AddComponent<EventAnimation>();
            AnimationClip clip = Clip(1);
            go.GetComponent<Animation>().clip = clip;
            go.SetActive(true);
            // Activation adds exactly one clip event, OnAnimationEnd, at the clip's length of 1 s.
            Assert.Equal("OnAnimationEnd", clip.events.Single().functionName);
            Assert.Equal(1f, clip.events[0].time);

            int ends = 0;
            ev.AnimationEnd = () => ends++;
            ev.Play();
            // Halfway through the clip x is 7.5 and the callback has not fired; it fires once,
            // after the 1 s mark, within the next three frames.
            Host.Frame(0.5f);
            Assert.Equal(0, ends);
            Assert.Equal(7.5f, go.transform.localPosition.x);
            Host.RunFrames(3, 0.5f);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void FaceCameraTurnsAwayFromTheCamera()
        {
            FaceCamera face = Go("Billboard").AddComponent<FaceCamera>();
            face.Ca = Go("Camera").AddComponent<Camera>();
            face.transform.position = new Vector3(10, 0, 0);
            // The camera is at the origin and the object at x = 10, so facing away from the camera
            // means forward is +x.
            Host.Frame(0.1f);
            Near(Vector3.right, face.transform.forward);
        }

        [Fact]
        public void FlickingHopsAlongTheChildrenAndBlinksOnASingleOne()
        {
            GameObject go = Go("Flick", null, false);
            Transform[] children = { Go("A", go).transform, Go("B", go).transform, Go("C", go).transform };
            Flicking flicking = go.AddComponent<Flicking>();
            flicking.imageRes = Go("Highlight").AddComponent<Image>();
            go.SetActive(true);
            // Starting from B, each frame moves the highlight to the next child, wrapping from C
            // back to A, reparents it there and zeroes its local position.
            foreach (int i in new[] { 1, 2, 0 })
            {
                Host.Frame(0.1f);
                Assert.Same(children[i], flicking.imageRes.transform.parent);
                Assert.Equal(Vector3.zero, flicking.imageRes.transform.localPosition);
            }

            children[1].gameObject.SetActive(false);
            children[2].gameObject.SetActive(false);
            // With only A active the highlight no longer hops but blinks: disabled on one frame,
            // enabled on the next.
            Host.Frame(0.1f);
            Assert.False(flicking.imageRes.enabled);
            Host.Frame(0.1f);
            Assert.True(flicking.imageRes.enabled);
        }

        [Fact]
        public void GameObjectRefAppliesTheFinalValuesThatChanged()
        {
            GameObjectRef r = Go("Ref").AddComponent<GameObjectRef>();
            Image image = Go("Image").AddComponent<Image>();
            image.color = new Color(1, 0, 0, 1);
            GameObject target = Go("Target");
            r.Images = new[] { image };
            r.GameObjects = new[] { target };
            r.FinalAlpha = 0.5f;
            r.FinalScale = 2;
            r.FinalActive = false;
            // FinalAlpha replaces only the alpha of the image's red, FinalScale applies to all
            // three axes, and FinalActive switches off every listed GameObject.
            Host.Frame(0.1f);
            Assert.Equal(new Color(1, 0, 0, 0.5f), image.color);
            Assert.Equal(Vector3.one * 2, image.rectTransform.localScale);
            Assert.False(target.activeSelf);
        }

        [Fact]
        public void GradientTintsTheGraphicsVerticesOnItsRebuild()
        {
            GameObject go = Go("Quad");
            Image image = go.AddComponent<Image>();
            image.rectTransform.sizeDelta = new Vector2(100, 100);
            Gradient gradient = go.AddComponent<Gradient>();
            Host.Frame(0.1f);
            Color32[] colors = MeshOf(image).colors32;
            Vector3[] vertices = MeshOf(image).vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                // By default the gradient runs left to right: black for vertices with negative x,
                // white for the rest.
                Assert.Equal(vertices[i].x < 0 ? (Color32)Color.black : (Color32)Color.white, colors[i]);
            }

            gradient.BlendMode = Blend.Override;
            gradient.GradientType = GgradientType.Vertical;
            gradient.Offset = 0.2f;
            image.color = new Color(1, 0, 0, 1);
            // With Override, Vertical and Offset 0.2 the lower vertices are black and the upper
            // ones 0.8 grey; the red just given to the image does not show in the mesh colours.
            Host.Frame(0.1f);
            colors = MeshOf(image).colors32;
            vertices = MeshOf(image).vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                Assert.Equal(vertices[i].y < 0 ? (Color32)Color.black : (Color32)new Color(0.8f, 0.8f, 0.8f, 1), colors[i]);
            }
        }

        [Fact]
        public void GraphicPentagonDrawsTheValuesAndPlacesItsMarkersOnTheVertices()
        {
            GameObject go = Go("Chart", null, false);
            GraphicPentagon chart = go.AddComponent<GraphicPentagon>();
            Transform center = Go("Center", go).transform;
            center.localPosition = new Vector3(10, 20, 0);
            List<Transform> max = new List<Transform>();
            List<Transform> markers = new List<Transform>();
            for (int i = 0; i < 5; i++)
            {
                max.Add(Go("Max" + i, go).transform);
                max[i].localPosition = center.localPosition + new Vector3(i * 10, 100, 0);
                markers.Add(Go("Cur" + i, go).transform);
            }
            // The centre, the five maximum points and the five markers are serialized private
            // fields, set by reflection while the chart is still inactive.
            Set(chart, "tsCenterPoint", center);
            Set(chart, "listMaxPoint", max);
            Set(chart, "listCurrentPoint", markers);
            RectGo("Quad", null, 10, 10).gameObject.AddComponent<Image>();
            go.SetActive(true);
            Host.Frame(0.1f);
            // With no values set the chart builds an empty mesh.
            Assert.Empty(MeshOf(chart).vertices);

            float[] values = { 50, 150, -5, 100, 25 };
            chart.SetMaxValue(100, 100, 100, 100, 100);
            chart.SetCurrentValue(values);
            Host.Frame(0.1f);
            // SetCurrentValue clamps the caller's own array in place to the range from 0 to max:
            // 150 becomes 100 and -5 becomes 0.
            Assert.Equal(new float[] { 50, 100, 0, 100, 25 }, values);
            Vector3[] vertices = MeshOf(chart).vertices;
            Assert.Equal(6, vertices.Length);
            Assert.Equal(center.localPosition, vertices[0]);
            // Vertex 0 is the centre and vertex i+1 lies from the centre toward Max i at value /
            // max; for the first, (10,20) + (0,100)·50/100 = (10,70).
            Near(new Vector3(10, 70, 0), vertices[1]);
            // Five values make a fan of five triangles around the centre, the last closing from
            // vertex 5 back to 1.
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 5, 0, 5, 1 }, MeshOf(chart).triangles);
            for (int i = 0; i < 5; i++)
            {
                // Each marker is moved onto its value's vertex.
                Near(vertices[i + 1], markers[i].localPosition);
            }
        }

        [Fact]
        public void GraySwapsTheMaterialOfEveryGraphicBelow()
        {
            GameObject go = Go("Panel");
            Image image = Go("Image", go).AddComponent<Image>();
            RawImage raw = Go("Raw", go).AddComponent<RawImage>();
            Text text = Go("Text", go, false).AddComponent<Text>();
            Gray gray = go.AddComponent<Gray>();
            gray.SetGray(true);
            // SetGray also reaches the Text on an inactive child, and switches material names both
            // ways: UIGrayScale_G when on, UIGrayScale when off.
            Assert.All(new Graphic[] { image, raw, text }, g => Assert.Equal("UIGrayScale_G", g.material.name));
            gray.SetGray(false);
            Assert.All(new Graphic[] { image, raw, text }, g => Assert.Equal("UIGrayScale", g.material.name));
        }

        /// <summary>
        /// Items slide in one at a time along the direction while fading in; once outIndex items
        /// have played (3 for the grid, 2 for the row, with a view smaller than an item) the rest
        /// appear at once.
        /// </summary>
        [Theory]
        [InlineData(typeof(GridLayoutItemEffect), typeof(GridLayoutGroup), 3)]
        [InlineData(typeof(HorizontalLayoutItemEffect), typeof(HorizontalLayoutGroup), 2)]
        public void ListEffectsBringTheItemsInOneByOne(Type effect, Type group, int outIndex)
        {
            GameObject view = Go("View");
            ScrollRect scroll = view.AddComponent<ScrollRect>();
            // The view is 50 by 50, smaller than one 100-by-100 item, so the outIndex of the doc
            // comment applies.
            view.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            RectTransform content = RectGo("Content", view, 500, 100);
            scroll.content = content;
            GameObject[] items = Enumerable.Range(0, 5).Select(i => RectGo("Item" + i, content.gameObject, 100, 100).gameObject).ToArray();
            content.gameObject.AddComponent(group);
            content.gameObject.AddComponent<ContentSizeFitter>();
            Component fx = content.gameObject.AddComponent(effect);
            Host.Frame(0.1f);
            // On the first frame the effect keeps the children's order, leaves only Item0 active
            // and disables scrolling; Item0 already sits at its laid-out place, -200, the centre
            // of the first of five 100-wide slots in a 500-wide content.
            Assert.Equal(new[] { "Item0", "Item1", "Item2", "Item3", "Item4" }, Enumerable.Range(0, 5).Select(i => content.GetChild(i).name));
            Assert.Equal(new[] { true, false, false, false, false }, items.Select(i => i.activeSelf));
            Assert.False(scroll.enabled);
            Vector3 end = items[0].transform.localPosition;
            Assert.Equal(new Vector3(-200, 0, 0), end);

            Host.Frame(0.1f);
            // One frame later Item0 is 20 above that place and its CanvasGroup alpha is 1/3.
            Near(end + new Vector3(0, 20, 0), items[0].transform.localPosition);
            Assert.Equal(1 / 3f, items[0].GetComponent<CanvasGroup>().alpha, 3);

            // Frames run until the effect re-enables scrolling, at most 30; until then no more
            // than outIndex + 1 items are shown unless all five are.
            for (int i = 0; i < 30 && !scroll.enabled; i++)
            {
                Host.Frame(0.1f);
                int shown = items.Count(g => g.activeSelf);
                Assert.True(shown <= outIndex + 1 || shown == 5);
            }
            Assert.True(scroll.enabled);
            // The layout is back and places the items in their order again.
            Host.Frame(0.1f);
            // The next frame re-enables the layout group and fitter: every alpha is 1 and Item0
            // and Item1 are back at -200 and -100.
            Assert.True(content.GetComponent<ContentSizeFitter>().enabled && ((Behaviour)content.GetComponent(group)).enabled);
            Assert.All(items, g => Assert.Equal(1f, g.GetComponent<CanvasGroup>().alpha));
            Assert.Equal(end, items[0].transform.localPosition);
            Assert.Equal(new Vector3(-100, 0, 0), items[1].transform.localPosition);
        }

        [Fact]
        public void JoystickReportsTheDirectionFromKeysAndDrags()
        {
            // BuildScene creates the full scene, where Joystick.Instance lives; the splash object
            // is switched off before input is fed in.
            Start.Program.BuildScene();
            GameObject.Find("Global/Splash").SetActive(false);
            Joystick stick = Joystick.Instance;
            List<float> moves = new List<float>();
            int ends = 0;
            stick.OnMove += a => moves.Add(a);
            stick.OnMoveEnd += () => ends++;

            stick.Radius = 100;
            Host.SetKey(KeyCode.D, true);
            Host.RunFrames(2, 0.1f);
            // Holding D for two frames reports 135, in line with the drag case below: the angle
            // from +y toward +x plus 45, with D (right) at 90.
            Assert.Equal(135f, moves.Last(), 3);
            Host.SetKey(KeyCode.D, false);
            Host.Frame(0.1f);
            // Releasing the key fires OnMoveEnd on the next frame.
            Assert.Equal(1, ends);

            stick.OnDown(new Vector3(200, 200, 0));
            stick.OnDrag(new Vector3(500, 600, 0));
            // The drag from (200,200) to (500,600) is (300,400), 500 long, so with Radius 100 the
            // thumb is clamped to (60,80).
            Near(new Vector3(60, 80, 0), stick.ImageThumb.rectTransform.anchoredPosition);
            // The move angle is atan(300/400) = 36.87° from +y, plus 45.
            Assert.Equal(36.87f + 45, moves.Last(), 2);
            stick.Activated = false;
            // Deactivating during a drag fires a second OnMoveEnd and hides the stick.
            Assert.Equal(2, ends);
            Assert.False(stick.Visible);
        }

        [Fact]
        public void MagicEffectLifeDestroysItsObjectAndCallsBackOnce()
        {
            GameObject go = Go("Effect");
            int vanished = 0;
            go.AddComponent<MagicEffcetLife>().OnVanishEvent = () => vanished++;
            // Alive after 2 s, destroyed by 4 s, and OnVanishEvent called exactly once over the
            // extra frames.
            Host.RunFrames(2, 1);
            Assert.False(go == null);
            Host.RunFrames(2, 1);
            Assert.True(go == null);
            Assert.Equal(1, vanished);
        }

        [Fact]
        public void MaskIgnoreLetsClicksThroughItsTarget()
        {
            MaskIgnore mask = Go("Mask").AddComponent<MaskIgnore>();
            // Without a Target every point is a valid raycast hit on the mask.
            Assert.True(mask.IsRaycastLocationValid(new Vector2(100, 100), null));
            mask.Target = RectGo("Hole", null, 50, 50);
            mask.Target.position = new Vector3(100, 100, 0);
            // (110,90) lies inside the 50-by-50 hole placed at (100,100) and is reported invalid
            // so the click passes through; (300,300) is outside and still hits.
            Assert.False(mask.IsRaycastLocationValid(new Vector2(110, 90), null));
            Assert.True(mask.IsRaycastLocationValid(new Vector2(300, 300), null));
        }

        [Fact]
        public void NumberScrollCountsUpAndDown()
        {
            NumberScroll scroll = Go("Number").AddComponent<NumberScroll>();
            Text text = scroll.GetComponent<Text>();
            scroll.SetValue(100, 300, "/500");
            Assert.Equal("100/500", text.text);
            Host.Frame(0.05f);
            // One 0.05 s frame in, the text shows 150 without the suffix; four frames later it
            // reads 300/500 and the component has disabled itself.
            Assert.Equal("150", text.text);
            Host.RunFrames(4, 0.05f);
            Assert.Equal("300/500", text.text);
            Assert.False(scroll.enabled);

            // Counting down works the same way, 50 per frame; with no suffix passed the final text
            // is the bare number.
            scroll.SetValue(300, 100);
            Host.Frame(0.05f);
            Assert.Equal("250", text.text);
            Host.RunFrames(4, 0.05f);
            Assert.Equal("100", text.text);
            Assert.False(scroll.enabled);
        }

        [Fact]
        public void ParticleAndAnimationPlaysEverythingBelowOnceOrLooped()
        {
            GameObject go = Go("Fx");
            GameObject child = Go("Child", go, false);
            ParticleSystem ps = child.AddComponent<ParticleSystem>();
            Animation anim = child.AddComponent<Animation>();
            anim.clip = Clip(1);
            ParticleAndAnimation fx = go.AddComponent<ParticleAndAnimation>();
            Host.Frame(0.1f);
            // After one frame the particle system and animation on the inactive child are playing,
            // once and not looped.
            Assert.False(ps.loop);
            Assert.True(ps.isPlaying && anim.isPlaying);
            Assert.Equal(WrapMode.Once, anim.wrapMode);
            // PlayLoop switches both to looping at once, without waiting for a frame.
            fx.PlayLoop();
            Assert.True(ps.loop);
            Assert.Equal(WrapMode.Loop, anim.wrapMode);
        }

        [Fact]
        public void RotateAroundOrbitsItsTarget()
        {
            RotateAround orbit = Go("Moon").AddComponent<RotateAround>();
            orbit.Target = Go("Earth").transform;
            orbit.transform.position = new Vector3(100, 0, 0);
            Host.Frame(1);
            // x = 100·cos 50° = 64.28 and z = -100·sin 50° = -76.60, a 50° turn about the target
            // at the origin in one second.
            Near(new Vector3(64.28f, 0.0995f, -76.60f), orbit.transform.position);
        }

        [Fact]
        public void RotateSkyBoxTurnsTheSkyMaterial()
        {
            GameObject go = Go("Sky");
            go.AddComponent<Skybox>().material = new Material(Shader.Find("Skybox/6 Sided"));
            go.AddComponent<RotateSkyBox>().speed = 100;
            Host.RunFrames(8, 0.5f);
            // Eight 0.5 s frames at speed 100 add 400, which gives 40 after wrapping at 360.
            Assert.Equal(40f, go.GetComponent<Skybox>().material.GetFloat("_Rotation"), 3);
        }

        [Fact]
        public void ScaleScrollViewSnapsScalesAndFollowsADragAfterBeingEnabledAgain()
        {
            GameObject go = Go("Carousel");
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 300);
            ScaleScrollView view = go.AddComponent<ScaleScrollView>();
            view.content = RectGo("Content", go, 0, 300);
            RectTransform[] items = Enumerable.Range(0, 3).Select(i => RectGo("Item" + i, view.content.gameObject, 200, 300)).ToArray();
            int middle = 0;
            List<int> indices = new List<int>();
            view.OnDragMiddle = () => middle++;
            view.OnIndexChanged = indices.Add;
            view.Init(20, 200, 3, 3, false, 1);
            // Init calls OnDragMiddle once, and the 640 width matches three 200-wide items with
            // two gaps of 20.
            Assert.Equal(1, middle);
            Assert.Equal(640f, view.content.sizeDelta.x);
            Host.RunFrames(6, 0.05f);
            Assert.Equal(80f, view.content.anchoredPosition.x);
            // After the snap the middle item is scaled largest, 1.25, its neighbours 1.125, and it
            // is moved last among its siblings.
            Assert.Equal(new[] { 1.125f, 1.25f, 1.125f }, items.Select(i => i.localScale.x));
            Assert.Equal(2, items[1].GetSiblingIndex());

            // Disabled while a snap runs.
            view.SetPos(0);
            // The object is switched off and on while the snap started by SetPos(0) runs, then
            // initialised again before dragging.
            go.SetActive(false);
            go.SetActive(true);
            view.Init(20, 200, 3, 3, false, 1);
            view.OnDrag(new PointerEventData(null) { delta = new Vector2(-220, 0) });
            Host.Frame(0.05f);
            view.OnEndDrag(new PointerEventData(null));
            Host.RunFrames(6, 0.05f);
            // A drag of -220, one item plus one gap, snaps to the next item: 80 - 220 = -140,
            // reporting index 2 once and moving the largest scale to the last item.
            Assert.Equal(-140f, view.content.anchoredPosition.x);
            Assert.Equal(new[] { 2 }, indices);
            Assert.Equal(new[] { 1f, 1.125f, 1.25f }, items.Select(i => i.localScale.x));

            // No index callback set.
            view.OnIndexChanged = null;
            view.OnDrag(new PointerEventData(null) { delta = new Vector2(220, 0) });
            Host.Frame(0.05f);
            view.OnEndDrag(new PointerEventData(null));
            Host.RunFrames(6, 0.05f);
            // Dragging back by 220 returns to 80 even though OnIndexChanged is null.
            Assert.Equal(80f, view.content.anchoredPosition.x);
        }
    }
}
