using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Units, effects, head displays, path finding, cache and sound, driven as the hot-update code
    /// drives them: after the start, through UnitComponent on Game.Scene.
    /// </summary>
    public class UnitTests : IDisposable
    {
        private const string Model = "unit_hero";
        private readonly string persistent = Path.Combine(Path.GetTempPath(), "etmodel-units-" + Guid.NewGuid().ToString("N"));

        public UnitTests()
        {
            Start.Program.Setup(Start.Program.FindRoot(), this.persistent);
            Start.Program.BuildScene();
            for (int i = 0; i < 600 && Game.Hotfix.Update == null; i++)
            {
                Host.Frame(1f / 30f);
            }
            // The scene the hot-update code loads has a main camera; the UI camera stands off the canvas.
            Transform camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform;
            camera.position = new Vector3(0, 10, -10);
            camera.LookAt(Vector3.zero);
            GameObject.Find("Global/Camera/UICamera").transform.position = new Vector3(0, 0, -100);
            XXHotfixInfo.Instance.MainPlayerId = 1;
        }

        public void Dispose()
        {
            Host.Quit();
            XXHotfixInfo.Instance.Dispose();
            Define.IsCacheModel = false;
            XXSoundManager.VolumeSFX = 1;
            XXSoundManager.PlayingSkillVoice = false;
            Directory.Delete(this.persistent, true);
        }

        private static void Run(int frames) => Host.RunFrames(frames, 1f / 30f);

        private static UnitCreateInfo Info(string name, long camp = -1) => new UnitCreateInfo { ModelName = Model, Name = name, Level = 3, Hp = 100, MaxHp = 100, Size = 1, Dir = Vector3.forward, Camp = camp, Target = -1, TeamId = -1, Owner = -1, Title = "T", SkillVoice = "audio_skill_01", DeathVoice = "-1" };

        /// <summary>
        /// As the hot-update code creates a unit: the entity, its body (from the model bundle or
        /// the cache), the fields set before Init, Init and AddUnit.
        /// </summary>
        private static T Spawn<T>(long id, UnitCreateInfo info, Action<T> before = null, GameObject body = null) where T : Unit, new()
        {
            T unit = ComponentFactory.CreateWithId<T>(id);
            ResourcesComponent.Instance.LoadBundleHotUpdate(Model);
            unit.Body = body ?? UnityEngine.Object.Instantiate((GameObject)ResourcesComponent.Instance.GetAsset(Model, Model));
            before?.Invoke(unit);
            unit.Init(info);
            UnitComponent.Instance.AddUnit(unit);
            return unit;
        }

        private static GameObject Head(Unit unit) => CacheComponent.Instance.UIRoot.Find("Head_" + unit.UnitName)?.gameObject;

        private static Transform Part(Unit unit, string path) => Head(unit).transform.Find("Content/" + path);

        private static string Text(Unit unit, string path) => Part(unit, path).GetComponent<Text>().text;

        private static float Fill(Unit unit, string slider) => Part(unit, slider + "/Value").GetComponent<Image>().fillAmount;

        private static GameObject[] Clones(Unit unit, string name, bool shown = true) => Part(unit, "").Cast<Transform>().Where(t => t.name == name + "(Clone)" && (t.gameObject.activeSelf || !shown)).Select(t => t.gameObject).ToArray();

        private static string Sprite(GameObject go) => go.GetComponent<Image>().sprite.name.Replace("(Clone)", "");

        /// <summary>
        /// A waypoint map in HotfixRes, where the bundle download leaves it: (id, x, z, neighbours).
        /// </summary>
        private static void WriteMap(string name, params (int id, int x, int z, int[] next)[] points)
        {
            WayMapData map = new WayMapData();
            foreach (var p in points)
            {
                WayPointData data = new WayPointData { WayPointId = p.id, WayPointPos = new MVector3 { X = p.x * 10000, Z = p.z * 10000 } };
                Array.ForEach(p.next, data.WayPointIdList.Add);
                map.WayPointList.Add(data);
            }
            Directory.CreateDirectory(PathHelper.AppHotfixResPath);
            File.WriteAllBytes(PathHelper.AppHotfixResPath + "/" + name, ProtobufHelper.ToBytes(map));
            GlobalConfig.Correction = 0.0001f;
        }

        [Fact]
        public void EachUnitTypeIsInitialisedAndKeptByUnitComponent()
        {
            UnitComponent units = UnitComponent.Instance;
            MainPlayer hero = Spawn<MainPlayer>(1, Info("Hero"));
            FightActor friend = Spawn<FightActor>(2, Info("Friend", 1)), enemy = Spawn<FightActor>(3, Info("Enemy", 7));
            FightActor boss = Spawn<FightActor>(4, Info("Boss", 7), u => u.ActorType = E_MonsterType.Boss), neutral = Spawn<FightActor>(5, Info("Neutral"));
            Unit[] all = { hero, friend, enemy, boss, neutral, Spawn<Monster>(6, Info("Monster")), Spawn<Npc>(7, Info("Npc")), Spawn<Player>(8, Info("Player")), Spawn<Transfer>(9, Info("Transfer")), Spawn<Trigger>(10, Info("Chest")), ComponentFactory.CreateWithId<AvatarPreview>(11) };
            all[10].Body = UnityEngine.Object.Instantiate(hero.Body);
            all[10].Init(Model, "Avatar", 1, 1, 1001, Vector3.zero, Vector3.forward, false, true);
            Run(3);

            Assert.Same(hero, MainPlayer.Instance);
            Assert.Equal("FFEENENENNN", string.Concat(all.Select(u => u.Group.ToString()[0])));
            Assert.Equal("Player FightActor Avatar", string.Join(" ", new[] { 0, 3, 10 }.Select(i => LayerMask.LayerToName(all[i].Body.transform.Find("Mesh").gameObject.layer))));
            Assert.Equal(("Hero", "3"), (Text(hero, "TextName"), Text(friend, "TextLevel")));
            Assert.True(Part(boss, "ImageMonster").GetComponent<Image>().enabled && Head(enemy) != null && Head(all[6]) != null && Head(neutral) == null);
            Assert.True(hero.GetDummyNode(E_DummyType.Head).name == "soc_head" && hero.GetDummyNode(E_DummyType.Custom01) == hero.Body.transform);
            neutral.UpdateHp(10);
            all[8].Show = false;
            Assert.False(all[8].ModelRenderer[0].enabled);
            Assert.Same(all[8], units.GetTransfer());
            Assert.Equal((2, 3, 8L), (units.GetAllPlayerUnit().Count, units.GetAllPlayerAndNpcUnit().Count, units.GetNearPlayerUint(1, 1f).Keys.Single()));

            // A cached model plays Die and waits its delay; the next unit takes the pooled body.
            Define.IsCacheModel = true;
            GameObject body = all[5].Body;
            all[5].DisposeDelay = 0.5f;
            units.DelayRemove(6, true);
            units.Remove(8);
            Assert.True(body.GetComponent<Animator>().GetBool("Die") && units.GetUnit(6) == null && all[7].IsDisposed);
            Run(10);
            Assert.False(all[5].IsDisposed);
            Run(6);
            Assert.True(all[5].IsDisposed && body.layer == LayerMask.NameToLayer("Invisiable"));
            Assert.Same(body, Spawn<Monster>(12, Info("Next"), null, CacheComponent.Instance.GetModel(Model)).Body);
            Assert.True(body.layer == LayerMask.NameToLayer("Monster") && CacheComponent.Instance.GetModel(Model) == null);
            units.Clear();
            Assert.True(units.GetUnit(7) == null && all[9].IsDisposed && MainPlayer.Instance == null);
        }

        [Fact]
        public void UnitsMoveShowTakeHitsPlayEffectsAndDispose()
        {
            XXHotfixInfo.Instance.AmbientColor = Color.red;
            Player p = Spawn<Player>(8, Info("P"));
            Animator anim = p.Body.GetComponent<Animator>();
            Assert.Equal(Color.red, p.ModelRenderer[0].materials[0].GetColor("_AmbientColor"));
            p.Move(new Vector3(1, 5, 0), Vector3.right, 3f, (int)E_MoveType.Start);
            Assert.True(p.IsMoving && anim.GetBool("Run"));
            Run(15);
            Assert.InRange(p.Position.x, 2f, 4f);
            p.Move(new Vector3(4, 0, 0), Vector3.right, 3f, 1);
            Assert.True(!p.IsMoving && p.Position == new Vector3(4, 0, 0) && anim.GetBool("Stand"));
            p.LookAt(Vector3.back * 2);
            p.UpdateHp(0);
            Assert.True(p.Death && anim.GetBool("Die") && Vector3.Distance(Vector3.back, p.Dir) < 0.001f);
            p.UpdateHp(50);
            p.LevelUp(5);
            p.StarUp(2);
            Assert.True(!p.Death && anim.GetBool("Reborn") && !anim.GetBool("Die") && p.Level == 5 && p.Star == 2);
            p.StealthHide = true;
            p.Show = true;
            Assert.False(p.Show || p.ModelRenderer[0].enabled || Head(p).activeSelf);
            p.StealthHide = false;
            p.SetFightTag(true);
            p.SetProtectTag(2f);
            Assert.True(p.Show && Head(p).activeSelf && !p.Body.GetComponent<Collider>().enabled && p.IsProtect);

            FightActor f = Spawn<FightActor>(3, Info("F", 7));
            f.Speed = 6;
            f.Move(new Vector3(2, 0, 0));
            f.UpdateDamage((int)E_DamageType.PhysicalHit, 120, true, false, 0.3f);
            Assert.Empty(Clones(f, "PhDamage"));
            Run(12);
            Assert.True(f.Position == new Vector3(2, 0, 0) && !f.IsMoving);
            Assert.Equal("暴120", Clones(f, "PhDamage").Single().transform.Find("Text").GetComponent<Text>().text);

            f.PlayEffect("audio_skill_01", "vfx_sys_04", -1f, 0f, (int)E_DummyType.Head, 2f, 0f);
            f.PlayEffect(new Vector3(5, 0, 5), Vector3.zero, "-1", "vfx_jxyp01", 1f, 0f, 1f, 0f);
            f.PlayFlightEffect(new Vector3(2, 7, 6), "-1", E_DummyType.Head, "vfx_jxyp01", 1f, 0f, 1f, 0f);
            Run(16);
            GameObject onHead = f.GetDummyNode(E_DummyType.Head).Find("vfx_sys_04(Clone)").gameObject;
            Vector3[] free = GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "vfx_jxyp01(Clone)").Select(t => t.position).ToArray();
            Assert.True(onHead.activeSelf && onHead.transform.localScale == Vector3.one * 2 && Host.PlayedClips.Contains("audio_skill_01"));
            Assert.True(free.Contains(new Vector3(5, 0, 5)) && free.Any(e => e.z > 2f && e.y == 2f));

            // PlaySFX runs no callback at SFX volume 0, so no voice may be marked as playing.
            XXSoundManager.VolumeSFX = 0;
            f.PlaySkillVoice();
            Assert.False(XXSoundManager.PlayingSkillVoice);
            XXSoundManager.VolumeSFX = 1;
            f.PlaySkillVoice();
            Assert.True(XXSoundManager.PlayingSkillVoice);
            Run(2);
            Assert.False(XXSoundManager.PlayingSkillVoice);

            GameObject body = p.Body;
            UnitComponent.Instance.Remove(8, true);
            Define.IsCacheModel = true;
            UnitComponent.Instance.Remove(3, true);
            Run(1);
            Assert.True(body == null && !onHead.activeSelf && CacheComponent.Instance.GetModel(Model).name == "F");
        }

        [Fact]
        public void MainPlayerMovesByJoystickAndPathAndReportsContacts()
        {
            MainPlayer hero = Spawn<MainPlayer>(1, Info("Hero"));
            Monster monster = Spawn<Monster>(6, Info("M"));
            Transfer gate = Spawn<Transfer>(10, Info("G"));
            long fought = -1, triggered = -1;
            int sent = 0;
            hero.ActionFight = id => fought = id;
            hero.ActionTrigger = id => triggered = id;
            hero.ActionSendMove = () => sent++;

            Joystick.Instance.OnMove(92f);
            Run(5);
            Assert.Equal(Vector3.zero, hero.Position);
            hero.EnableMoveDelay(0.2f);
            hero.MoveEnable = true;
            Run(8);
            Joystick.Instance.OnMove(92f);
            Run(20);
            Assert.True(hero.MoveEnable && hero.Position.x > 1.5f && Math.Abs(hero.Position.z) < 0.3f && sent >= 1);
            Assert.Equal(((int)E_MoveType.Change, 5f), (hero.MsgState, (float)Math.Round(hero.MsgSpeed, 2)));
            Assert.True(Vector3.Distance(Vector3.right, hero.MsgDir) < 0.01f);
            Joystick.Instance.OnMoveEnd();
            Assert.Equal(((int)E_MoveType.Stop, 0f), (hero.MsgState, hero.MsgSpeed));

            Host.SendMessage(hero.Body, "OnTriggerEnter", monster.Body.GetComponent<Collider>());
            Host.SendMessage(hero.Body, "OnCollisionEnter", Host.CreateCollision(gate.Body, Vector3.zero, Vector3.back));
            Assert.Equal((6L, 10L), (fought, triggered));

            WriteMap("map_1.dat", (1, 0, 0, new[] { 2 }), (2, 8, 0, new[] { 1, 3 }), (3, 8, 8, new[] { 2, 4 }), (4, 0, 8, new[] { 3 }));
            hero.UseSpeedUpSkill(-2000);
            Assert.Equal(6f, hero.MoveSpeed, 3);
            hero.Position = Vector3.zero;
            hero.InitPath("map_1.dat");
            hero.FindPath(new Vector3(1, 0, 9), 0.3f);
            Run(250);
            Assert.True(!hero.IsMoving && Vector3.Distance(hero.Position, new Vector3(1, 0, 9)) < 0.6f);
        }

        [Fact]
        public void FightActorsNpcsAndTriggersKeepTheirState()
        {
            GlobalConfig.BattleGridMaxNum = 9;
            FightActor f = Spawn<FightActor>(2, Info("F", 1), u => { u.OffestPos = 2; u.MaxTp = 10; u.TPGrowth = 3; });
            Animator anim = f.Body.GetComponent<Animator>();
            Run(12);
            f.Pos = 8;
            Assert.Equal((1, 0.1f, 8), (f.Tp, Fill(f, "SliderTp"), f.Pos));
            // A second, weaker knock-back moves at its own speed, not the first one's.
            f.Repel(0.1f, 1f, Vector3.back * 100);
            Run(5);
            float z = f.Position.z;
            f.Repel(1f, 1f, Vector3.back * 1.5f);
            Run(3);
            Assert.Equal(z - 0.1f, f.Position.z, 3);
            Run(20);
            Assert.Equal(Vector3.back * 1.5f, f.Position);
            f.Frozen(0.5f, "#00FFFF");
            f.PlayWhiteLighting();
            Assert.Equal((0f, new Color(0, 1, 1), false), (anim.speed, f.ModelRenderer[0].materials[0].GetColor("_AddColor"), f.WhiteLighting.enabled));
            Run(20);
            f.Immortal(0.5f, 1.5f, "#FF0000");
            Assert.True(f.Scale == Vector3.one * 1.5f && anim.speed == 1f);
            Run(20);
            f.PlayWhiteLighting();
            f.UpdateShield(50);
            f.AddBuffTag("EnumIcon,ui_pve_boss");
            f.UpdateBuff(new Dictionary<int, BuffInfo> { { 1, new BuffInfo(1, 5, "EnumIcon,ui_pve_jy", "-1", 0f, null) }, { 2, new BuffInfo(2, 0, "EnumIcon,ui_pve_jy", "-1", 0f, null) } });
            Assert.True(f.Scale == Vector3.one && f.WhiteLighting.enabled);
            Assert.Equal((0.5f, "ui_pve_boss", "ui_pve_jy"), (Fill(f, "SliderShield"), Sprite(Clones(f, "ImageBuffTag").Single()), Sprite(Clones(f, "ImageBuff").Single())));

            MainPlayer hero = Spawn<MainPlayer>(1, Info("Hero"));
            Npc npc = Spawn<Npc>(7, Info("Npc"), u => { u.NpcRadius = 3; u.animName = new List<string> { "Idle01", "Idle02" }; u.animTime = 0.5f; });
            GameObject under = npc.GetDummyNode(E_DummyType.Under).gameObject;
            List<bool> near = new List<bool>();
            Run(2);
            npc.ActionMainPlayerNearNpc = (u, b) => { near.Add(b); npc.ShowSelectEffect = b; };
            Run(16);
            npc.SetHint(2);
            Assert.True(under.activeSelf && Part(npc, "Task").gameObject.activeSelf);
            hero.Position = new Vector3(0, 0, 10);
            Run(20);
            Assert.True(near.SequenceEqual(new[] { true, false }) && !under.activeSelf && npc.Body.GetComponent<Animator>().GetBool("Idle01"));

            Trigger hidden = Spawn<Trigger>(10, Info("Hidden"), u => u.IsHide = true);
            Trigger own = Spawn<Trigger>(11, new UnitCreateInfo { ModelName = Model, Name = "Own", Owner = 1, MaxHp = 1, Hp = 1, Size = 1 });
            Run(5);
            Assert.False(hidden.Show || hidden.ModelRenderer[0].enabled || own.Body.GetComponent<Collider>().enabled);
            Assert.True(own.GetDummyNode(E_DummyType.Head).Find("vfx_sys_04(Clone)").gameObject.activeSelf);
            var chests = (Dictionary<long, float>)typeof(XXHotfixInfo).GetField("dictChestDis", (System.Reflection.BindingFlags)36).GetValue(XXHotfixInfo.Instance);
            Assert.Equal(10f, chests[10]);
            UnitComponent.Instance.Remove(10);
            Assert.Empty(chests);
        }

        [Fact]
        public void HeadDisplaysFollowTheHeadAndShowNamesTalkTagsAndBars()
        {
            MainPlayer hero = Spawn<MainPlayer>(1, Info("Hero"));
            FightActor elite = Spawn<FightActor>(4, Info("Elite", 7), u => { u.ActorType = E_MonsterType.Elite; u.MaxTp = 10; u.Tp = 5; u.TPGrowth = 0; });
            FightActor friend = Spawn<FightActor>(2, Info("Friend", 1));
            Run(1);
            Transform content = Part(hero, "");
            Vector3 before = content.localPosition;
            hero.Position = new Vector3(3, 0, 0);
            Run(1);
            Assert.True(content.localPosition.x > before.x && content.parent.parent == CacheComponent.Instance.UIRoot);
            Assert.Equal(("Hero", "T"), (Text(hero, "TextName"), Text(hero, "TextTitle")));

            MainHeadInfoComponent info = hero.GetComponent<MainHeadInfoComponent>();
            info.SetTalk("Hello");
            info.SetTag(E_HeadTagType.Fight);
            Run(30);
            Assert.Equal("Hello", Text(hero, "Talk/TextContent"));
            Assert.True(content.Find("Tag/Tag1").gameObject.activeSelf && !content.Find("Tag/Tag0").gameObject.activeSelf);

            Assert.Equal((0.5f, "ui_pve_jy"), (Fill(elite, "SliderTp"), Sprite(Part(elite, "ImageMonster").gameObject)));
            elite.UpdateHp(40);
            elite.UpdateTp(10);
            Assert.Equal((0.4f, 1f), (Fill(elite, "SliderHp"), Fill(elite, "SliderTp")));
            friend.UpdateHp(0);
            Run(20);
            Assert.True(Fill(friend, "SliderHp") == 0f && Head(friend).activeSelf);
            Run(20);
            Assert.False(Head(friend).activeSelf);
        }

        [Fact]
        public void EffectsLiveDelayFlyAndPoolAndAtlasesGiveSprites()
        {
            Monster m = Spawn<Monster>(6, Info("M"));
            EffectComponent effects = m.GetComponent<EffectComponent>();
            Transform head = m.GetDummyNode(E_DummyType.Head);
            EffectFactory.Create(m, "vfx_sys_04", 0.5f, 0.5f, head);
            Task<long> kept = EffectFactory.Create(m, "vfx_jxyp01", -1, 0, null);
            Run(3);
            GameObject model = head.Find("vfx_sys_04(Clone)").gameObject, still = effects.Get("vfx_jxyp01").EffectModel;
            Assert.True(!model.activeSelf && kept.Result == effects.Get("vfx_jxyp01").Id && effects.Get("vfx_sys_04") == null);
            Assert.Equal(kept.Result, EffectFactory.Create(m, "vfx_jxyp01", -1, 0, null).Result);
            Run(15);
            Assert.True(model.activeSelf);
            Run(20);
            effects.Remove("vfx_jxyp01");
            Run(1);
            Assert.True(model == null && still == null && effects.Get("vfx_jxyp01") == null);

            EffectFactory.Create(Vector3.zero, Vector3.zero, new Vector3(0, 0, 4), "vfx_sys_04", 1f, 0f, 1f, 0f);
            Run(3);
            Transform flying = GameObject.Find("vfx_sys_04(Clone)").transform;
            Assert.InRange(flying.position.z, 0.1f, 1f);
            Run(15);
            Assert.InRange(flying.position.z, 1.5f, 4f);

            // In cache mode an effect still preloading is not made (-1); a made one goes back to the pool.
            Define.IsCacheModel = true;
            Game.Scene.AddComponent<ResourcesLoaderComponent>();
            CacheComponent.Instance.Preloading(new List<string> { "vfx_hit_01" });
            Assert.True(CacheComponent.Instance.IsPreloading("vfx_hit_01"));
            Assert.Equal(-1, EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_hit_01", 1f, 0f, 1f, 0f).Result);
            Run(5);
            Task<long> pooled = EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_hit_01", 0.1f, 0f, 1f, 0f);
            Run(15);
            GameObject reused = CacheComponent.Instance.GetEffect("vfx_hit_01");
            Assert.True(!CacheComponent.Instance.IsPreloading("vfx_hit_01") && pooled.Result > 0 && !reused.activeSelf && reused.transform.position.y == -200);

            Assert.Equal("ui_pve_jy(Clone) ui_pve_boss(Clone) img_wenhao_tongyong img_wenhao_tongyong", string.Join(" ", new[] { "EnumIcon,ui_pve_jy", "ui_pve_boss", "EnumIcon,none", "none" }.Select(n => XXAtlas.Instance.GetSprite(n).texture.name == XXAtlas.Unknown ? XXAtlas.Unknown : XXAtlas.Instance.GetSprite(n).name)));
        }

        [Fact]
        public void SoundSettingsPlayAndTimersRun()
        {
            PlayerPrefs.SetString(XXSoundManager.Sound_Manager, "0.5,0.25,1,0.75,1,0,0");
            XXSoundManager.Init();
            Assert.Equal((0.5f, 0.25f, 0.75f, 0.75f, true, false), (XXSoundManager.VolumeMusic, XXSoundManager.VolumeSFX, XXSoundManager.VolumeVoice, XXHotfixInfo.Instance.Volume, XXSoundManager.MuteMusic, XXSoundManager.MuteSFX));
            XXSoundManager.Mute = true;
            XXSoundManager.VolumeSFX = 0.5f;
            XXSoundManager.SaveInfo();
            Assert.Equal("0.5,0.5,1,0.75,1,0,1", PlayerPrefs.GetString(XXSoundManager.Sound_Manager));
            XXSoundManager.Mute = false;

            int ended = 0;
            XXSoundManager.Play("audio_skill_01", false, () => ended++);
            XXSoundManager.Play((AudioClip)null, false, () => ended++);
            XXSoundPool.Instance.LoadAllSound();
            XXSoundManager.PlaySFX(XXSoundPool.Instance.GetAudioClip(E_SoundType.Type1), false, 0f, () => ended++);
            Run(2);
            Assert.Equal(3, ended);
            Assert.Equal(new[] { "audio_skill_01", "audio_button_01" }, Host.PlayedClips);

            // Timers fire once: at their time, at once for none, or when disposed early.
            int fired = 0;
            XXTimer.CreateTimer(() => fired++, 0.2f);
            XXDelayWorker.CreateDelay(() => fired += 10, 2);
            XXTimer.CreateTimer(() => fired += 100, 0f);
            XXTimer.CreateTimer(() => fired += 1000, 5f);
            XXTimer.TimerList.Values.Last().Dispose();
            Run(3);
            Assert.Equal(1100, fired);
            Run(6);
            Assert.True(fired == 1111 && XXTimer.TimerList.Count == 0 && XXDelayWorker.WorkerList.Count == 0);

            float[] samples = Enumerable.Range(0, 330).Select(i => (float)Math.Sin(i / 8.0) * 0.5f).ToArray();
            float[] decoded = XXAudioCompression.Decode(XXAudioCompression.Encode(samples));
            Assert.True(decoded.Length == 320 && decoded.Zip(samples).Skip(40).All(p => Math.Abs(p.First - p.Second) < 0.05f));
        }

        [Fact]
        public void PathSearchTakesTheShorterWayAndFallsBackToStartAndEnd()
        {
            WriteMap("map_2.dat", (1, 0, 0, new[] { 2, 3 }), (2, 5, 5, new[] { 1, 4 }), (3, 5, -1, new[] { 1, 4 }), (4, 10, 0, new[] { 2, 3 }), (5, 30, 0, new int[0]));
            FindPathComponent path = ComponentFactory.Create<FindPathComponent>();
            path.SetInfo("map_2.dat");
            Func<Vector3, Vector3, string> find = (s, e) => string.Join(" ", path.FindPath(s, e).Select(v => $"{Mathf.RoundToInt(v.x)},{Mathf.RoundToInt(v.y)}"));
            Assert.Equal("0,1 0,0 5,-1 10,0 11,0", find(new Vector3(0, 0, 1), new Vector3(11, 0, 0)));
            Assert.Equal("0,0 29,0", find(Vector3.zero, new Vector3(29, 0, 0)));
            Assert.Equal("", find(Vector3.zero, new Vector3(1, 0, 0)));
        }

        [Fact]
        public void DamageNumbersGoToTheirKindAndReuseHiddenOnes()
        {
            FightActor f = Spawn<FightActor>(3, Info("F", 7));
            foreach (var (type, damage, crit, dodge) in new[] { (0, 5, false, false), (1, -7, true, false), (2, 9, false, false), (3, 3, false, false), (-1, 4, false, false), (0, 8, false, true), (0, 6, false, false) })
            {
                f.UpdateDamage(type, damage, crit, dodge, 0f);
            }
            Assert.Equal(new[] { "5 6", "暴7", "9", "3" }, new[] { "PhDamage", "MgDamage", "Damage", "AddBlood" }.Select(k => string.Join(" ", Clones(f, k).Select(c => c.transform.Find("Text").GetComponent<Text>().text))));
            Assert.Equal("ui_zy_miss", Sprite(Clones(f, "ImageBuffTag").Single()));
            Run(40);
            f.UpdateDamage(0, 1, false, false, 0f);
            f.UpdateDamage(0, 2, false, false, 0.2f);
            Assert.Equal((1, 2), (Clones(f, "PhDamage").Length, Clones(f, "PhDamage", false).Length));
            // A number still pending when the unit goes finds its head display disposed.
            UnitComponent.Instance.Remove(3);
            Run(10);
        }

        [Fact]
        public void PlayersBeyondTheShowCountAreHiddenWhileInMain()
        {
            UnitComponent units = UnitComponent.Instance;
            XXHotfixInfo.Instance.ShowCount = 1;
            units.ChangeShowCount();
            Player[] players = { Spawn<Player>(21, Info("A")), Spawn<Player>(22, Info("B")), Spawn<Player>(23, Info("C")) };
            Assert.Equal(new[] { true, false, false }, players.Select(p => p.Show = units.CheckShowCount(p.Id)));
            XXHotfixInfo.Instance.ShowCount = 2;
            units.ChangeShowCount();
            Assert.Equal(new[] { true, true, false }, players.Select(p => p.Show));
            units.DelayRemove(21);
            Assert.True(players[2].Show && Head(players[2]).activeSelf);
            XXHotfixInfo.Instance.ShowCount = 0;
            units.ChangeShowCount();
            Assert.False(players[1].Show || players[2].Show || players[2].Body.GetComponent<Collider>().enabled);
            XXHotfixInfo.Instance.MapType = 3;
            Assert.True(units.CheckShowCount(24));
        }
    }
}
