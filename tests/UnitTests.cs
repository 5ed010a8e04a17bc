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

        private static void Run(int frames)
        {
            Host.RunFrames(frames, 1f / 30f);
        }

        private static UnitCreateInfo Info(string name, long camp = -1)
        {
            return new UnitCreateInfo { ModelName = Model, Name = name, Level = 3, Hp = 100, MaxHp = 100, Size = 1, Dir = Vector3.forward, Camp = camp, Target = -1, TeamId = -1, Owner = -1, Title = "T", SkillVoice = "audio_skill_01", DeathVoice = "-1" };
        }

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

        private static GameObject Head(Unit unit)
        {
            return CacheComponent.Instance.UIRoot.Find("Head_" + unit.UnitName)?.gameObject;
        }

        private static Transform Part(Unit unit, string path)
        {
            return Head(unit).transform.Find("Content/" + path);
        }

        private static string Text(Unit unit, string path)
        {
            return Part(unit, path).GetComponent<Text>().text;
        }

        private static float Fill(Unit unit, string slider)
        {
            return Part(unit, slider + "/Value").GetComponent<Image>().fillAmount;
        }

        private static GameObject[] Clones(Unit unit, string name, bool shown = true)
        {
            return Part(unit, "").Cast<Transform>().Where(t => t.name == name + "(Clone)" && (t.gameObject.activeSelf || !shown)).Select(t => t.gameObject).ToArray();
        }

        private static string Sprite(GameObject go)
        {
            return go.GetComponent<Image>().sprite.name.Replace("(Clone)", "");
        }

        /// <summary>
        /// A waypoint map in HotfixRes, where the bundle download leaves it: (id, x, z, neighbours).
        /// </summary>
        private static void WriteMap(string name, params (int id, int x, int z, int[] next)[] points)
        {
            WayMapData map = new WayMapData { MapId = 1 };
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
            FightActor friend = Spawn<FightActor>(2, Info("Friend", 1));
            FightActor enemy = Spawn<FightActor>(3, Info("Enemy", 7));
            FightActor boss = Spawn<FightActor>(4, Info("Boss", 7), u => u.ActorType = E_MonsterType.Boss);
            FightActor neutral = Spawn<FightActor>(5, Info("Neutral"));
            Monster monster = Spawn<Monster>(6, Info("Monster"));
            Npc npc = Spawn<Npc>(7, Info("Npc"));
            Player player = Spawn<Player>(8, Info("Player"));
            Transfer transfer = Spawn<Transfer>(9, Info("Transfer"));
            Trigger trigger = Spawn<Trigger>(10, Info("Chest"));
            AvatarPreview avatar = ComponentFactory.CreateWithId<AvatarPreview>(11);
            avatar.Body = UnityEngine.Object.Instantiate(hero.Body);
            avatar.Init(Model, "Avatar", 1, 1, 1001, Vector3.zero, Vector3.forward, false, true);
            Run(3);

            Assert.Same(hero, MainPlayer.Instance);
            Assert.Equal("FFEENENENNN", string.Concat(new Unit[] { hero, friend, enemy, boss, neutral, monster, npc, player, transfer, trigger, avatar }.Select(u => u.Group.ToString()[0])));
            Assert.Equal(new[] { "Player", "FightActor", "Avatar" }, new Unit[] { hero, boss, avatar }.Select(u => LayerMask.LayerToName(u.Body.transform.Find("Mesh").gameObject.layer)));
            Assert.Equal(("Hero", "3"), (Text(hero, "TextName"), Text(friend, "TextLevel")));
            Assert.True(Part(boss, "ImageMonster").GetComponent<Image>().enabled && Head(enemy) != null && Head(npc) != null);
            Assert.Null(Head(neutral));
            Assert.Equal(hero.Body.transform.Find("soc_head"), hero.GetDummyNode(E_DummyType.Head));
            Assert.Equal(hero.Body.transform, hero.GetDummyNode(E_DummyType.Custom01));
            Assert.NotNull(trigger.Body.transform.Find("PointShadow(Clone)"));
            neutral.UpdateHp(10);
            transfer.Show = false;
            Assert.False(transfer.ModelRenderer[0].enabled);

            Assert.Same(transfer, units.GetTransfer());
            Assert.Equal(new long[] { 1, 8 }, units.GetAllPlayerUnit().Keys.OrderBy(k => k));
            Assert.Equal(new long[] { 1, 7, 8 }, units.GetAllPlayerAndNpcUnit().Keys.OrderBy(k => k));
            Assert.Equal(new long[] { 8 }, units.GetNearPlayerUint(1, 1f).Keys);
            units.Remove(8);
            Assert.True(units.GetUnit(8) == null && player.IsDisposed);
            units.Clear();
            Assert.True(hero.IsDisposed && trigger.IsDisposed && MainPlayer.Instance == null);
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
            Assert.True(Vector3.Distance(Vector3.back, p.Dir) < 0.001f);

            p.UpdateHp(0);
            Assert.True(p.Death && anim.GetBool("Die"));
            p.UpdateHp(50);
            Assert.True(!p.Death && anim.GetBool("Reborn") && !anim.GetBool("Die"));
            p.LevelUp(5);
            p.StarUp(2);
            Assert.Equal((5, 2), (p.Level, p.Star));
            p.StealthHide = true;
            p.Show = true;
            Assert.False(p.Show || p.ModelRenderer[0].enabled || Head(p).activeSelf);
            p.StealthHide = false;
            Assert.True(p.Show && Head(p).activeSelf);
            p.SetFightTag(true);
            p.SetProtectTag(2f);
            Assert.True(!p.Body.GetComponent<Collider>().enabled && p.IsProtect);

            FightActor f = Spawn<FightActor>(3, Info("F", 7));
            f.Speed = 6;
            f.Move(new Vector3(2, 0, 0));
            Run(12);
            Assert.True(f.Position == new Vector3(2, 0, 0) && !f.IsMoving);
            f.UpdateDamage((int)E_DamageType.PhysicalHit, 120, true, false, 0.3f);
            Assert.Empty(Clones(f, "PhDamage"));
            Run(12);
            Assert.Equal("暴120", Clones(f, "PhDamage").Single().transform.Find("Text").GetComponent<Text>().text);

            f.PlayEffect("audio_skill_01", "vfx_sys_04", -1f, 0f, (int)E_DummyType.Head, 2f, 0f);
            f.PlayEffect(new Vector3(5, 0, 5), Vector3.zero, "-1", "vfx_jxyp01", 1f, 0f, 1f, 0f);
            f.PlayFlightEffect(new Vector3(2, 7, 6), "-1", E_DummyType.Head, "vfx_jxyp01", 1f, 0f, 1f, 0f);
            Run(16);
            Assert.Contains("audio_skill_01", Host.PlayedClips);
            GameObject onHead = f.GetDummyNode(E_DummyType.Head).Find("vfx_sys_04(Clone)").gameObject;
            Assert.True(onHead.activeSelf && onHead.transform.localScale == Vector3.one * 2);
            Vector3[] free = GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "vfx_jxyp01(Clone)").Select(t => t.position).ToArray();
            Assert.Contains(new Vector3(5, 0, 5), free);
            Assert.Contains(free, e => e.z > 2f && e.y == 2f);
            f.PlaySkillVoice();
            Assert.True(XXSoundManager.PlayingSkillVoice);
            Run(2);
            Assert.False(XXSoundManager.PlayingSkillVoice);

            GameObject body = p.Body;
            UnitComponent.Instance.Remove(8, true);
            Define.IsCacheModel = true;
            UnitComponent.Instance.Remove(3, true);
            Run(1);
            Assert.True(body == null && !onHead.activeSelf);
            Assert.Equal("F", CacheComponent.Instance.GetModel(Model).name);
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
            Assert.True(hero.MoveEnable);
            Joystick.Instance.OnMove(92f);
            Run(20);
            Assert.True(hero.Position.x > 1.5f && Math.Abs(hero.Position.z) < 0.3f && sent >= 1);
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
            Assert.False(hero.IsMoving);
            Assert.True(Vector3.Distance(hero.Position, new Vector3(1, 0, 9)) < 0.6f);
        }

        [Fact]
        public void FightActorsNpcsAndTriggersKeepTheirState()
        {
            GlobalConfig.BattleGridMaxNum = 9;
            FightActor f = Spawn<FightActor>(2, Info("F", 1), u => u.OffestPos = 2);
            f.MaxTp = 10;
            f.TPGrowth = 3;
            Run(12);
            Assert.Equal((1, 0.1f), (f.Tp, Fill(f, "SliderTp")));
            f.Pos = 8;
            Assert.Equal(8, f.Pos);
            Vector3 start = f.Position;
            f.Repel(0.3f, 1.5f, start - Vector3.forward * 1.5f);
            Run(15);
            Assert.Equal(start - Vector3.forward * 1.5f, f.Position);
            f.Frozen(0.5f, "#00FFFF");
            f.PlayWhiteLighting();
            Assert.Equal((0f, new Color(0, 1, 1), false), (f.Body.GetComponent<Animator>().speed, f.ModelRenderer[0].materials[0].GetColor("_AddColor"), f.WhiteLighting.enabled));
            Run(20);
            Assert.Equal(1f, f.Body.GetComponent<Animator>().speed);
            f.Immortal(0.5f, 1.5f, "#FF0000");
            Assert.Equal(Vector3.one * 1.5f, f.Scale);
            Run(20);
            f.PlayWhiteLighting();
            Assert.True(f.Scale == Vector3.one && f.WhiteLighting.enabled);
            f.UpdateShield(50);
            f.AddBuffTag("EnumIcon,ui_pve_boss");
            f.UpdateBuff(new Dictionary<int, BuffInfo> { { 1, new BuffInfo(1, 5, "EnumIcon,ui_pve_jy", "-1", 0f, null) }, { 2, new BuffInfo(2, 0, "EnumIcon,ui_pve_jy", "-1", 0f, null) } });
            Assert.Equal((0.5f, "ui_pve_boss", "ui_pve_jy"), (Fill(f, "SliderShield"), Sprite(Clones(f, "ImageBuffTag").Single()), Sprite(Clones(f, "ImageBuff").Single())));

            MainPlayer hero = Spawn<MainPlayer>(1, Info("Hero"));
            Npc npc = Spawn<Npc>(7, Info("Npc"), u => { u.NpcRadius = 3; u.animName = new List<string> { "Idle01", "Idle02" }; u.animTime = 0.5f; });
            List<bool> near = new List<bool>();
            Run(2);
            npc.ActionMainPlayerNearNpc = (u, b) => { near.Add(b); npc.ShowSelectEffect = b; };
            Run(16);
            npc.SetHint(2);
            Assert.True(npc.GetDummyNode(E_DummyType.Under).gameObject.activeSelf && Part(npc, "Task").gameObject.activeSelf);
            hero.Position = new Vector3(0, 0, 10);
            Run(20);
            Assert.Equal(new[] { true, false }, near);
            Assert.False(npc.GetDummyNode(E_DummyType.Under).gameObject.activeSelf);
            Assert.True(npc.Body.GetComponent<Animator>().GetBool("Idle01"));

            Trigger hidden = Spawn<Trigger>(10, Info("Hidden"), u => u.IsHide = true);
            Trigger own = Spawn<Trigger>(11, new UnitCreateInfo { ModelName = Model, Name = "Own", Owner = 1, MaxHp = 1, Hp = 1, Size = 1 });
            Run(5);
            Assert.False(hidden.Show || hidden.ModelRenderer[0].enabled || own.Body.GetComponent<Collider>().enabled);
            Assert.True(own.GetDummyNode(E_DummyType.Head).Find("vfx_sys_04(Clone)").gameObject.activeSelf);
            var chests = (Dictionary<long, float>)typeof(XXHotfixInfo).GetField("dictChestDis", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(XXHotfixInfo.Instance);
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
            Assert.Same(CacheComponent.Instance.UIRoot, content.parent.parent);
            Assert.Equal(("Hero", "T"), (Text(hero, "TextName"), Text(hero, "TextTitle")));
            Vector3 before = content.localPosition;
            hero.Position = new Vector3(3, 0, 0);
            Run(1);
            Assert.True(content.localPosition.x > before.x);

            MainHeadInfoComponent info = hero.GetComponent<MainHeadInfoComponent>();
            info.SetTalk("Hello");
            info.SetTag(E_HeadTagType.Fight);
            Run(30);
            Assert.Equal("Hello", Text(hero, "Talk/TextContent"));
            Assert.True(content.Find("Tag/Tag1").gameObject.activeSelf && !content.Find("Tag/Tag0").gameObject.activeSelf);
            info.SetTalk("-1");
            Assert.False(content.Find("Talk").gameObject.activeSelf);

            Assert.Equal((0.5f, "ui_pve_jy"), (Fill(elite, "SliderTp"), Sprite(Part(elite, "ImageMonster").gameObject)));
            elite.UpdateHp(40);
            elite.UpdateTp(10);
            Assert.Equal((0.4f, 1f), (Fill(elite, "SliderHp"), Fill(elite, "SliderTp")));
            friend.UpdateHp(0);
            Run(20);
            Assert.True(Fill(friend, "SliderHp") == 0f && Head(friend).activeSelf);
            Run(20);
            Assert.False(Head(friend).activeSelf);
            friend.UpdateHp(10);
            Assert.True(Head(friend).activeSelf);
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
            GameObject model = head.Find("vfx_sys_04(Clone)").gameObject;
            Assert.False(model.activeSelf);
            Assert.Equal(kept.Result, effects.Get("vfx_jxyp01").Id);
            Assert.Equal(kept.Result, EffectFactory.Create(m, "vfx_jxyp01", -1, 0, null).Result);
            Assert.Null(effects.Get("vfx_sys_04"));
            Run(15);
            Assert.True(model.activeSelf);
            Run(20);
            GameObject still = effects.Get("vfx_jxyp01").EffectModel;
            effects.Remove("vfx_jxyp01");
            Run(1);
            Assert.True(model == null && still == null && effects.Get("vfx_jxyp01") == null);

            EffectFactory.Create(Vector3.zero, Vector3.zero, new Vector3(0, 0, 4), "vfx_sys_04", 1f, 0f, 1f, 0f);
            Run(3);
            Transform flying = GameObject.Find("vfx_sys_04(Clone)").transform;
            Assert.InRange(flying.position.z, 0.1f, 1f);
            Run(15);
            Assert.InRange(flying.position.z, 1.5f, 4f);

            Define.IsCacheModel = true;
            Game.Scene.AddComponent<ResourcesLoaderComponent>();
            CacheComponent.Instance.Preloading(new List<string> { "vfx_hit_01" });
            Assert.True(CacheComponent.Instance.IsPreloading("vfx_hit_01"));
            Assert.Equal(-1, EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_hit_01", 1f, 0f, 1f, 0f).Result);
            Run(5);
            Assert.False(CacheComponent.Instance.IsPreloading("vfx_hit_01"));
            Task<long> pooled = EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_hit_01", 0.1f, 0f, 1f, 0f);
            Run(15);
            GameObject reused = CacheComponent.Instance.GetEffect("vfx_hit_01");
            Assert.True(pooled.Result > 0 && !reused.activeSelf && reused.transform.position.y == -200);

            Assert.StartsWith("ui_pve_jy", XXAtlas.Instance.GetSprite("EnumIcon,ui_pve_jy").name);
            Assert.StartsWith("ui_pve_boss", XXAtlas.Instance.GetSprite("ui_pve_boss").name);
            Assert.Equal(XXAtlas.Instance.GetSprite(), XXAtlas.Instance.GetSprite("EnumIcon,none"));
            Assert.Equal(XXAtlas.Unknown, XXAtlas.Instance.GetSprite("nothing").texture.name);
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
            XXSoundManager.Pause = true;
            Assert.True(XXSoundManager.Pause);
            XXSoundManager.Pause = false;

            int ended = 0;
            XXSoundManager.Play("audio_skill_01", false, () => ended++);
            XXSoundManager.Play((AudioClip)null, false, () => ended++);
            XXSoundPool.Instance.LoadAllSound();
            XXSoundManager.PlaySFX(XXSoundPool.Instance.GetAudioClip(E_SoundType.Type1), false, 0f, () => ended++);
            Run(2);
            Assert.Equal(3, ended);
            Assert.Equal(new[] { "audio_skill_01", "audio_button_01" }, Host.PlayedClips);

            int fired = 0;
            XXTimer.CreateTimer(() => fired++, 0.2f);
            XXDelayWorker.CreateDelay(() => fired += 10, 2);
            XXTimer.CreateTimer(() => fired += 100, 0f);
            Run(3);
            Assert.Equal(100, fired);
            Run(1);
            Assert.Equal(110, fired);
            Run(5);
            Assert.True(fired == 111 && XXTimer.TimerList.Count == 0 && XXDelayWorker.WorkerList.Count == 0);

            float[] samples = Enumerable.Range(0, 330).Select(i => (float)Math.Sin(i / 8.0) * 0.5f).ToArray();
            float[] decoded = XXAudioCompression.Decode(XXAudioCompression.Encode(samples));
            Assert.Equal(320, decoded.Length);
            Assert.True(decoded.Zip(samples).Skip(40).All(p => Math.Abs(p.First - p.Second) < 0.05f));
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
            Assert.Empty(Clones(f, "PhDamage"));
            f.UpdateDamage(0, 1, false, false, 0f);
            Assert.Equal((1, 2), (Clones(f, "PhDamage").Length, Clones(f, "PhDamage", false).Length));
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

        [Fact]
        public void DelayRemovePlaysDieAndPoolsTheBodyForTheNextUnit()
        {
            Define.IsCacheModel = true;
            UnitCreateInfo info = Info("A");
            info.DisposeDelayTime = 0.5f;
            Monster a = Spawn<Monster>(31, info), b = Spawn<Monster>(32, Info("B"));
            GameObject body = a.Body, other = b.Body;
            UnitComponent.Instance.DelayRemove(31, true);
            UnitComponent.Instance.DelayRemove(32);
            Assert.True(body.GetComponent<Animator>().GetBool("Die") && !other.GetComponent<Animator>().GetBool("Die") && UnitComponent.Instance.GetUnit(31) == null);
            Run(1);
            Assert.True(b.IsDisposed && other == null && !a.IsDisposed);
            Run(15);
            Assert.True(a.IsDisposed && body.layer == LayerMask.NameToLayer("Invisiable"));
            Monster c = Spawn<Monster>(33, Info("C"), null, CacheComponent.Instance.GetModel(Model));
            Assert.True(c.Body == body && body.layer == LayerMask.NameToLayer("Monster") && !c.Death);
            Assert.Null(CacheComponent.Instance.GetModel(Model));
        }

        [Fact]
        public void TimersFireOnceAndKnockBacksAndVoicesKeepNoStaleState()
        {
            int fired = 0;
            XXTimer.CreateTimer(() => fired++, 5f);
            XXTimer.TimerList.Values.Single().Dispose();
            Run(3);
            Assert.True(fired == 1 && XXTimer.TimerList.Count == 0);
            FightActor f = Spawn<FightActor>(2, Info("F", 7));
            f.UpdateDamage(0, 10, false, false, 0.2f);
            UnitComponent.Instance.Remove(2);
            Run(10);

            FightActor g = Spawn<FightActor>(3, Info("G", 7));
            g.Repel(0.1f, 1f, Vector3.back * 100);
            Run(5);
            float z = g.Position.z;
            g.Repel(1f, 1f, Vector3.back * 100);
            Run(3);
            Assert.Equal(z - 0.1f, g.Position.z, 3);

            XXSoundManager.VolumeSFX = 0;
            g.PlaySkillVoice();
            Assert.False(XXSoundManager.PlayingSkillVoice);
            XXSoundManager.VolumeSFX = 1;
            g.PlaySkillVoice();
            Assert.True(XXSoundManager.PlayingSkillVoice);
        }
    }
}
