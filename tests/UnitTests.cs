using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 10, -10);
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

        private static UnitCreateInfo Info(string name, long camp = -1, int hp = 100)
        {
            return new UnitCreateInfo { ModelName = Model, Name = name, Level = 3, Hp = hp, MaxHp = 100, Size = 1, Dir = Vector3.forward, Camp = camp, Target = -1, TeamId = -1, Owner = -1, Title = "T", SkillVoice = "audio_skill_01", DeathVoice = "-1" };
        }

        /// <summary>
        /// As the hot-update code creates a unit: the entity, its body from the model bundle, the
        /// fields set before Init, Init and AddUnit.
        /// </summary>
        private static T Spawn<T>(long id, UnitCreateInfo info, Action<T> before = null) where T : Unit, new()
        {
            T unit = ComponentFactory.CreateWithId<T>(id);
            ResourcesComponent.Instance.LoadBundleHotUpdate(Model);
            unit.Body = UnityEngine.Object.Instantiate((GameObject)ResourcesComponent.Instance.GetAsset(Model, Model));
            before?.Invoke(unit);
            unit.Init(info);
            UnitComponent.Instance.AddUnit(unit);
            return unit;
        }

        private static GameObject Head(Unit unit)
        {
            return CacheComponent.Instance.UIRoot.Find("Head_" + unit.UnitName)?.gameObject;
        }

        private static string Text(GameObject head, string path)
        {
            return head.transform.Find("Content/" + path).GetComponent<Text>().text;
        }

        [Fact]
        public void EachUnitTypeIsInitialisedAndKeptByUnitComponent()
        {
            UnitComponent units = UnitComponent.Instance;
            MainPlayer hero = Spawn<MainPlayer>(1, Info("Hero"));
            FightActor friend = Spawn<FightActor>(2, Info("Friend", 1));
            FightActor enemy = Spawn<FightActor>(3, Info("Enemy", 7));
            FightActor boss = Spawn<FightActor>(4, Info("Boss", 7), u => u.ActorType = E_MonsterType.Boss);
            FightActor neutral = Spawn<FightActor>(5, Info("Neutral", -1));
            Monster monster = Spawn<Monster>(6, Info("Monster"));
            Npc npc = Spawn<Npc>(7, Info("Npc"));
            Player player = Spawn<Player>(8, Info("Player"));
            Transfer transfer = Spawn<Transfer>(9, Info("Transfer"));
            Trigger trigger = Spawn<Trigger>(10, Info("Chest"));
            AvatarPreview avatar = ComponentFactory.CreateWithId<AvatarPreview>(11);
            ResourcesComponent.Instance.LoadBundleHotUpdate(Model);
            avatar.Body = UnityEngine.Object.Instantiate((GameObject)ResourcesComponent.Instance.GetAsset(Model, Model));
            avatar.Init(Model, "Avatar", 1, 1, 1001, Vector3.zero, Vector3.forward, false, true);
            Run(3);

            Assert.Same(hero, MainPlayer.Instance);
            Assert.Equal(new[] { E_GroupType.Friend, E_GroupType.Friend, E_GroupType.Enemy, E_GroupType.Enemy, E_GroupType.Neutral, E_GroupType.Enemy, E_GroupType.Neutral, E_GroupType.Enemy, E_GroupType.Neutral, E_GroupType.Neutral, E_GroupType.Neutral },
                new Unit[] { hero, friend, enemy, boss, neutral, monster, npc, player, transfer, trigger, avatar }.Select(u => u.Group));
            Assert.Equal(LayerMask.NameToLayer("Player"), hero.Body.layer);
            Assert.Equal(LayerMask.NameToLayer("FightActor"), boss.Body.transform.Find("Mesh").gameObject.layer);
            Assert.Equal(LayerMask.NameToLayer("Avatar"), avatar.Body.layer);
            Assert.Equal("Hero", Text(Head(hero), "TextName"));
            Assert.Equal("3", Text(Head(friend), "TextLevel"));
            Assert.True(Head(boss).transform.Find("Content/ImageMonster").GetComponent<Image>().enabled);
            Assert.NotNull(Head(enemy));
            Assert.Null(Head(neutral));
            Assert.NotNull(Head(npc));
            Assert.Equal(hero.Body.transform.Find("soc_head"), hero.GetDummyNode(E_DummyType.Head));
            Assert.Equal(hero.Body.transform, hero.GetDummyNode(E_DummyType.Custom01));
            Assert.NotNull(trigger.Body.transform.Find("PointShadow(Clone)"));

            Assert.Same(transfer, units.GetTransfer());
            Assert.Equal(new long[] { 1, 8 }, units.GetAllPlayerUnit().Keys.OrderBy(k => k));
            Assert.Equal(new long[] { 1, 7, 8 }, units.GetAllPlayerAndNpcUnit().Keys.OrderBy(k => k));
            Assert.Equal(new long[] { 8 }, units.GetNearPlayerUint(1, 1f).Keys);

            units.Remove(8);
            Assert.Null(units.GetUnit(8));
            Assert.True(player.IsDisposed);
            units.Clear();
            Assert.True(hero.IsDisposed && trigger.IsDisposed);
            Assert.Null(MainPlayer.Instance);
        }

        private static GameObject[] Shown(Unit unit, string clone)
        {
            return Head(unit).transform.Find("Content").Cast<Transform>().Where(t => t.name == clone + "(Clone)" && t.gameObject.activeSelf).Select(t => t.gameObject).ToArray();
        }

        private static float Fill(Unit unit, string slider)
        {
            return Head(unit).transform.Find("Content/" + slider + "/Value").GetComponent<Image>().fillAmount;
        }

        /// <summary>
        /// A waypoint map in HotfixRes, as the bundle download leaves it: (id, x, z, neighbours).
        /// </summary>
        private static void WriteMap(string name, params (int id, int x, int z, int[] next)[] points)
        {
            WayMapData map = new WayMapData { MapId = 1 };
            foreach (var p in points)
            {
                WayPointData data = new WayPointData { WayPointId = p.id, WayPointPos = new MVector3 { X = p.x * 10000, Z = p.z * 10000 } };
                foreach (int n in p.next)
                {
                    data.WayPointIdList.Add(n);
                }
                map.WayPointList.Add(data);
            }
            Directory.CreateDirectory(PathHelper.AppHotfixResPath);
            File.WriteAllBytes(PathHelper.AppHotfixResPath + "/" + name, ProtobufHelper.ToBytes(map));
            GlobalConfig.Correction = 0.0001f;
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
            Assert.False(p.IsMoving);
            Assert.Equal(new Vector3(4, 0, 0), p.Position);
            Assert.True(anim.GetBool("Stand"));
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
            f.Move(new Vector3(2, 0, 0));
            f.Speed = 6;
            Run(12);
            Assert.Equal(new Vector3(2, 0, 0), f.Position);
            Assert.False(f.IsMoving);
            f.UpdateDamage((int)E_DamageType.PhysicalHit, 120, true, false, 0.3f);
            Assert.Empty(Shown(f, "PhDamage"));
            Run(12);
            Assert.Equal("暴120", Shown(f, "PhDamage").Single().transform.Find("Text").GetComponent<Text>().text);

            f.PlayEffect("audio_skill_01", "vfx_sys_04", -1f, 0f, (int)E_DummyType.Head, 2f, 0f);
            f.PlayEffect(new Vector3(5, 0, 5), Vector3.zero, "-1", "vfx_jxyp01", 1f, 0f, 1f, 0f);
            f.PlayFlightEffect(new Vector3(2, 7, 6), "-1", E_DummyType.Head, "vfx_jxyp01", 1f, 0f, 1f, 0f);
            Run(16);
            Assert.Contains("audio_skill_01", Host.PlayedClips);
            GameObject onHead = f.GetDummyNode(E_DummyType.Head).Find("vfx_sys_04(Clone)").gameObject;
            Assert.True(onHead.activeSelf && onHead.transform.localScale == Vector3.one * 2);
            GameObject[] free = GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "vfx_jxyp01(Clone)").Select(t => t.gameObject).ToArray();
            Assert.Contains(free, e => e.transform.position == new Vector3(5, 0, 5));
            Assert.Contains(free, e => e.transform.position.z > 2f && e.transform.position.y == 2f);

            f.PlaySkillVoice();
            Assert.True(XXSoundManager.PlayingSkillVoice);
            Run(2);
            Assert.False(XXSoundManager.PlayingSkillVoice);

            GameObject body = p.Body;
            UnitComponent.Instance.Remove(8, true);
            Run(1);
            Assert.True(body == null);
            Define.IsCacheModel = true;
            body = f.Body;
            UnitComponent.Instance.Remove(3, true);
            Run(1);
            Assert.Same(body, CacheComponent.Instance.GetModel(Model));
            Assert.True(onHead == null || !onHead.activeSelf);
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
            Assert.True(hero.Position.x > 1.5f && Math.Abs(hero.Position.z) < 0.3f);
            Assert.Equal((int)E_MoveType.Change, hero.MsgState);
            Assert.Equal(5f, hero.MsgSpeed, 2);
            Assert.True(Vector3.Distance(Vector3.right, hero.MsgDir) < 0.01f && sent >= 1);
            Joystick.Instance.OnMoveEnd();
            Assert.Equal((int)E_MoveType.Stop, hero.MsgState);
            Assert.Equal(0f, hero.MsgSpeed);

            Host.SendMessage(hero.Body, "OnTriggerEnter", monster.Body.GetComponent<Collider>());
            Host.SendMessage(hero.Body, "OnCollisionEnter", Host.CreateCollision(gate.Body, Vector3.zero, Vector3.back));
            Assert.Equal((6L, 10L), (fought, triggered));

            GlobalConfig.Correction = 0.0001f;
            hero.UseSpeedUpSkill(-2000);
            Assert.Equal(6f, hero.MoveSpeed, 3);

            WriteMap("map_1.dat", (1, 0, 0, new[] { 2 }), (2, 8, 0, new[] { 1, 3 }), (3, 8, 8, new[] { 2, 4 }), (4, 0, 8, new[] { 3 }));
            hero.Position = Vector3.zero;
            hero.InitPath("map_1.dat");
            hero.FindPath(new Vector3(1, 0, 9), 0.3f);
            Run(300);
            Assert.False(hero.IsMoving, hero.Position.ToString());
            Assert.True(Vector3.Distance(hero.Position, new Vector3(1, 0, 9)) < 0.6f);
        }
    }
}
