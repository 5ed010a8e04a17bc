/*
 * Drives units, their head displays, effects, path finding, model and effect caching, sound and
 * timers the way the hot-update code does. The constructor runs the start-up chain until the
 * hot-update code takes over, adds a main camera looking at the origin, and sets the main player
 * id to 1. Spawn then creates units in the same order as the hot-update code: entity, body, extra
 * fields, Init, AddUnit. Each check steps Host frames of 1/30 s and reads state back from the
 * units, the UI root, PlayerPrefs or the sound manager. Dispose resets the statics the tests
 * change and deletes the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

// Units, effects, head displays, path finding, cache and sound, driven as the hot-update code does.
public class UnitTests : IDisposable
{
    /// <summary>
    /// Every unit body comes from this one bundle, whose asset carries the same name.
    /// </summary>
    private const string Model = "unit_hero";
    private readonly string persistent = Path.Combine(Path.GetTempPath(), "etmodel-units-" + Guid.NewGuid().ToString("N"));

    public UnitTests()
    {
        Start.Program.Setup(Start.Program.FindRoot(), this.persistent);
        Start.Program.BuildScene();
        // Waits up to 600 frames for the hot-update code to take over. UnitComponent,
        // CacheComponent and the other singletons used below are expected to exist by then.
        for (int i = 0; i < 600 && Game.Hotfix.Update == null; i++)
        {
            Host.Frame(1f / 30f);
        }
        // The scene the hot-update code loads has a main camera.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform;
        // With the camera at (0, 10, -10) looking at the origin, units near the origin are in
        // view, so head displays move on screen when a unit moves.
        camera.position = new Vector3(0, 10, -10);
        camera.LookAt(Vector3.zero);
        // The main player's id is 1, the id every MainPlayer below is spawned with.
        XXHotfixInfo.Instance.MainPlayerId = 1;
    }

    public void Dispose()
    {
        // Puts back the statics the tests set: hotfix info, cache mode, SFX volume and the
        // skill-voice flag.
        Host.Quit();
        XXHotfixInfo.Instance.Dispose();
        Define.IsCacheModel = false;
        XXSoundManager.VolumeSFX = 1;
        XXSoundManager.PlayingSkillVoice = false;
        Directory.Delete(this.persistent, true);
    }

    /// <summary>
    /// Run(n) advances n frames of 1/30 s, so Run(15) is half a second of game time.
    /// </summary>
    private static void Run(int frames) => Host.RunFrames(frames, 1f / 30f);

    /// <summary>
    /// Only the name and camp vary. Camp defaults to -1; the tests pass 1 for friends and 7 for
    /// enemies. Tests that need other fields, such as an owner, build their own UnitCreateInfo.
    /// </summary>
    private static UnitCreateInfo Info(string name, long camp = -1) => new UnitCreateInfo { ModelName = Model, Name = name, Level = 3, Hp = 100, MaxHp = 100, Size = 1, Dir = Vector3.forward, Camp = camp, Target = -1, TeamId = -1, Owner = -1, Title = "T", SkillVoice = "audio_skill_01" };

    // As the hot-update code creates a unit: entity, body (bundle or cache), fields, Init, AddUnit.
    private static T Spawn<T>(long id, UnitCreateInfo info, Action<T> before = null, GameObject body = null) where T : Unit, new()
    {
        T unit = ComponentFactory.CreateWithId<T>(id);
        ResourcesComponent.Instance.LoadBundleHotUpdate(Model);
        // A body passed in, such as a model handed back by CacheComponent.GetModel, is used in
        // place of a new instance from the bundle.
        unit.Body = body ?? UnityEngine.Object.Instantiate((GameObject)ResourcesComponent.Instance.GetAsset(Model, Model));
        // The before hook runs after Body is set but before Init, so fields like ActorType,
        // OffestPos or IsHide are already in place when Init reads the unit.
        before?.Invoke(unit);
        unit.Init(info);
        UnitComponent.Instance.AddUnit(unit);
        return unit;
    }

    /// <summary>
    /// A unit's head display is named "Head_" plus its unit name under the UI root; the result is
    /// null for units that have none.
    /// </summary>
    private static GameObject Head(Unit unit) => CacheComponent.Instance.UIRoot.Find("Head_" + unit.UnitName)?.gameObject;

    /// <summary>
    /// An empty path gives the Content node itself, which later tests use for its position and
    /// children.
    /// </summary>
    private static Transform Part(Unit unit, string path) => Head(unit).transform.Find("Content/" + path);

    private static string Text(Unit unit, string path) => Part(unit, path).GetComponent<Text>().text;

    /// <summary>
    /// For example, 40 hp of MaxHp 100 gives a fill of 0.4.
    /// </summary>
    private static float Fill(Unit unit, string slider) => Part(unit, slider + "/Value").GetComponent<Image>().fillAmount;

    /// <summary>
    /// Only direct children of Content are counted. With shown false, inactive clones are counted
    /// too, which includes numbers still pending.
    /// </summary>
    private static GameObject[] Clones(Unit unit, string name, bool shown = true) => Part(unit, "").Cast<Transform>().Where(t => t.name == name + "(Clone)" && (t.gameObject.activeSelf || !shown)).Select(t => t.gameObject).ToArray();

    /// <summary>
    /// Sprites loaded as clones carry a "(Clone)" suffix, which is dropped before comparing.
    /// </summary>
    private static string Sprite(GameObject go) => go.GetComponent<Image>().sprite.name.Replace("(Clone)", "");

    [Fact]
    public void EachUnitTypeIsInitialisedAndKeptByUnitComponent()
    {
        var units = UnitComponent.Instance;
        var hero = Spawn<MainPlayer>(1, Info("Hero"));
        var friend = Spawn<FightActor>(2, Info("Friend", 1));
        var enemy = Spawn<FightActor>(3, Info("Enemy", 7));
        var boss = Spawn<FightActor>(4, Info("Boss", 7), u => u.ActorType = E_MonsterType.Boss);
        var neutral = Spawn<FightActor>(5, Info("Neutral"));
        Unit[] all = { hero, friend, enemy, boss, neutral, Spawn<Monster>(6, Info("Monster")), Spawn<Npc>(7, Info("Npc")), Spawn<Player>(8, Info("Player")), Spawn<Transfer>(9, Info("Transfer")), Spawn<Trigger>(10, Info("Chest")), ComponentFactory.CreateWithId<AvatarPreview>(11) };
        all[10].Body = UnityEngine.Object.Instantiate(hero.Body);
        all[10].Init(Model, "Avatar", 1, 1, 1001, Vector3.zero, Vector3.forward, false, true);
        Run(3);

        // The first letter of each Group in spawn order: hero and the camp-1 friend give F, the
        // camp-7 enemy and boss give E, and the camp -1 fight actor gives N. Then come the monster
        // E, npc N, player E, and transfer, chest and avatar preview N.
        Assert.Equal("FFEENENENNN", string.Concat(all.Select(u => u.Group.ToString()[0])));
        Assert.Equal(("Hero", "3"), (Text(hero, "TextName"), Text(friend, "TextLevel")));
        // The boss and the npc get head displays, the neutral fight actor does not; the UpdateHp
        // call below must cope with that.
        Assert.True(Head(boss) != null && Head(all[6]) != null && Head(neutral) == null);
        neutral.UpdateHp(10);
        // Two player units, three counting the npc. The near query returns only player 8, keyed by
        // id, and GetTransfer returns the single transfer.
        Assert.Equal((2, 3, 8L, all[8]), (units.GetAllPlayerUnit().Count, units.GetAllPlayerAndNpcUnit().Count, units.GetNearPlayerUint(1, 1f).Keys.Single(), units.GetTransfer()));

        // Show-count cap in the main map.
        XXHotfixInfo.Instance.ShowCount = 1;
        units.ChangeShowCount();
        Player[] players = { (Player)all[7], Spawn<Player>(21, Info("A")), Spawn<Player>(22, Info("B")) };
        // With a cap of 1, only the first player checked (8) may show; 21 and 22 are refused.
        Assert.Equal(new[] { true, false, false }, players.Select(p => p.Show = units.CheckShowCount(p.Id)));
        XXHotfixInfo.Instance.ShowCount = 2;
        units.ChangeShowCount();
        // Raising the cap to 2 and removing player 8 lets both others show, and their head
        // displays follow.
        units.Remove(8);
        Assert.True(players[1].Show && players[2].Show && Head(players[2]).activeSelf);
        XXHotfixInfo.Instance.ShowCount = 0;
        units.ChangeShowCount();
        Assert.False(players[1].Show || players[2].Show);
        XXHotfixInfo.Instance.MapType = 3;
        // With MapType 3, the cap no longer applies: even id 24, never spawned and checked at a
        // cap of 0, passes.
        Assert.True(units.CheckShowCount(24));

        // A cached model dies, waits its delay, and is pooled for the next unit.
        Define.IsCacheModel = true;
        var body = all[5].Body;
        all[5].DisposeDelay = 0.5f;
        // all[5] is monster 6. Removing it starts the Die animation and takes it out of
        // UnitComponent at once, while all[7], player 8, stays disposed from the earlier Remove.
        units.DelayRemove(6, true);
        Assert.True(body.GetComponent<Animator>().GetBool("Die") && units.GetUnit(6) == null && all[7].IsDisposed);
        // DisposeDelay 0.5 s is 15 frames, so after 10 frames the monster is still alive and after
        // 16 it is gone.
        Run(10);
        Assert.False(all[5].IsDisposed);
        Run(6);
        // The dead monster's body went into the pool; GetModel hands it to the next monster and
        // leaves the pool empty.
        Assert.Same(body, Spawn<Monster>(12, Info("Next"), null, CacheComponent.Instance.GetModel(Model)).Body);
        Assert.True(all[5].IsDisposed && CacheComponent.Instance.GetModel(Model) == null);
        // Clear disposes every remaining unit, including the chest (all[9]), and clears
        // MainPlayer.Instance.
        units.Clear();
        Assert.True(units.GetUnit(7) == null && all[9].IsDisposed && MainPlayer.Instance == null);
    }

    [Fact]
    public void UnitsMoveShowTakeHitsPlayEffectsAndDispose()
    {
        XXHotfixInfo.Instance.AmbientColor = Color.red;
        var p = Spawn<Player>(8, Info("P"));
        var anim = p.Body.GetComponent<Animator>();
        // The ambient colour set before spawning is written into the unit's material at Init.
        Assert.Equal(Color.red, p.ModelRenderer[0].materials[0].GetColor("_AmbientColor"));
        p.Move(new Vector3(1, 5, 0), Vector3.right, 3f, (int)E_MoveType.Start);
        Assert.True(p.IsMoving && anim.GetBool("Run"));
        // The range 2 to 4 fits moving on from x = 1 along Vector3.right at speed 3 for 0.5 s: 1 +
        // 1.5 = 2.5.
        Run(15);
        Assert.InRange(p.Position.x, 2f, 4f);
        // Move type 1 puts the unit on the given point and stops it in the Stand state.
        p.Move(new Vector3(4, 0, 0), Vector3.right, 3f, 1);
        Assert.True(!p.IsMoving && p.Position == new Vector3(4, 0, 0) && anim.GetBool("Stand"));
        // Hp 0 means death. Hp 50 followed by LevelUp clears death, sets Reborn and makes the
        // level 5.
        p.UpdateHp(0);
        Assert.True(p.Death && anim.GetBool("Die"));
        p.UpdateHp(50);
        p.LevelUp(5);
        Assert.True(!p.Death && anim.GetBool("Reborn") && !anim.GetBool("Die") && p.Level == 5);
        // While StealthHide is set, Show = true is overridden: the renderer and the head display
        // stay hidden.
        p.StealthHide = true;
        p.Show = true;
        Assert.False(p.Show || p.ModelRenderer[0].enabled || Head(p).activeSelf);
        p.StealthHide = false;
        // After stealth ends, the fight tag shows the unit again and turns off its collider.
        p.SetFightTag(true);
        Assert.True(p.Show && Head(p).activeSelf && !p.Body.GetComponent<Collider>().enabled);

        var f = Spawn<FightActor>(3, Info("F", 7));
        f.Speed = 6;
        // At speed 6, 12 frames (0.4 s) cover 2.4 units, enough to reach x = 2 and stop exactly
        // there.
        f.Move(new Vector3(2, 0, 0));
        Run(12);
        Assert.True(f.Position == new Vector3(2, 0, 0) && !f.IsMoving);

        // A head effect at scale 2 with a sound, and a flying effect. After 16 frames the head
        // effect is active at scale 2, the clip was played, and the flying one sits at y 2 beyond
        // z 2.
        f.PlayEffect("audio_skill_01", "vfx_sys_04", -1f, 0f, (int)E_DummyType.Head, 2f, 0f);
        f.PlayFlightEffect(new Vector3(2, 7, 6), "-1", E_DummyType.Head, "vfx_jxyp01", 1f, 0f, 1f, 0f);
        Run(16);
        var onHead = f.GetDummyNode(E_DummyType.Head).Find("vfx_sys_04(Clone)").gameObject;
        Vector3[] free = GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "vfx_jxyp01(Clone)").Select(t => t.position).ToArray();
        Assert.True(onHead.activeSelf && onHead.transform.localScale == Vector3.one * 2 && Host.PlayedClips.Contains("audio_skill_01"));
        Assert.True(free.Single().z > 2f && free.Single().y == 2f);

        // At SFX volume 0 no voice may stay marked as playing.
        XXSoundManager.VolumeSFX = 0;
        f.PlaySkillVoice();
        Assert.False(XXSoundManager.PlayingSkillVoice);
        XXSoundManager.VolumeSFX = 1;
        // At volume 1, the voice plays and is marked as playing.
        f.PlaySkillVoice();
        Assert.True(XXSoundManager.PlayingSkillVoice);

        var body = p.Body;
        // Without cache mode, the removed player's body is destroyed and compares equal to null.
        UnitComponent.Instance.Remove(8, true);
        Define.IsCacheModel = true;
        // In cache mode, the fight actor's body goes to the pool under the unit's name "F", and
        // the effect on its head is switched off.
        UnitComponent.Instance.Remove(3, true);
        Run(1);
        Assert.True(body == null && !onHead.activeSelf && CacheComponent.Instance.GetModel(Model).name == "F");
    }

    [Fact]
    public void MainPlayerMovesByJoystickAndPathAndReportsContacts()
    {
        var hero = Spawn<MainPlayer>(1, Info("Hero"));
        var monster = Spawn<Monster>(6, Info("M"));
        var gate = Spawn<Transfer>(10, Info("G"));
        long fought = -1, triggered = -1;
        int sent = 0;
        // These hooks record the ids reported on contact and count the move messages sent.
        hero.ActionFight = id => fought = id;
        hero.ActionTrigger = id => triggered = id;
        hero.ActionSendMove = () => sent++;

        // Moving is enabled with a 0.2 s delay; 8 frames (about 0.27 s) pass before the joystick
        // is used.
        hero.EnableMoveDelay(0.2f);
        hero.MoveEnable = true;
        Run(8);
        Vector3 start = hero.Position;
        Joystick.Instance.OnMove(92f);
        Run(20);
        // About 2/3 s at speed 5.
        Assert.True(hero.MoveEnable && Vector3.Distance(hero.Position, start) > 3f && sent >= 1);
        // While the joystick is held, the message state is Change and the speed is 5, rounded to
        // two places.
        Assert.Equal(((int)E_MoveType.Change, 5f), (hero.MsgState, (float)Math.Round(hero.MsgSpeed, 2)));
        // The speed-up skill adds 5: about 2/3 s at speed 10.
        GlobalConfig.Correction = 0.0001f;
        hero.UseSpeedUpSkill(10000);
        start = hero.Position;
        Run(20);
        Assert.True(Vector3.Distance(hero.Position, start) > 6f);
        // The opposite value undoes the speed-up before the joystick is released.
        hero.UseSpeedUpSkill(-10000);
        Joystick.Instance.OnMoveEnd();
        // Releasing the joystick reports Stop with speed 0.
        Assert.Equal(((int)E_MoveType.Stop, 0f), (hero.MsgState, hero.MsgSpeed));

        // Host.SendMessage stands in for the physics callbacks: entering the monster's trigger
        // reports fight 6, and hitting the gate reports trigger 10.
        Host.SendMessage(hero.Body, "OnTriggerEnter", monster.Body.GetComponent<Collider>());
        Host.SendMessage(hero.Body, "OnCollisionEnter", Host.CreateCollision(gate.Body, Vector3.zero, Vector3.back));
        Assert.Equal((6L, 10L), (fought, triggered));

        // A waypoint map where the download leaves it: (id, x, z, neighbours).
        var map = new WayMapData();
        foreach (var (id, x, z, next) in new[] { (1, 0, 0, new[] { 2, 4 }), (2, 8, -3, new[] { 1, 3 }), (3, 8, 8, new[] { 2, 4 }), (4, 0, 8, new[] { 1, 3 }), (5, 30, 0, new int[0]) })
        {
            // Coordinates are stored times 10000, and the correction of 0.0001 set below scales
            // them back: 8 × 10000 × 0.0001 = 8. Point 5 at (30, 0) has no neighbours.
            var data = new WayPointData { WayPointId = id, WayPointPos = new MVector3 { X = x * 10000, Z = z * 10000 } };
            Array.ForEach(next, data.WayPointIdList.Add);
            map.WayPointList.Add(data);
        }
        Directory.CreateDirectory(PathHelper.AppHotfixResPath);
        // The map file is written where the downloaded files live, so InitPath reads it as it
        // would a real one.
        File.WriteAllBytes(PathHelper.AppHotfixResPath + "/map_1.dat", ProtobufHelper.ToBytes(map));
        GlobalConfig.Correction = 0.0001f;
        hero.InitPath("map_1.dat");
        // The shorter way; no way: start and end; one waypoint: nothing.
        var path = hero.GetComponent<FindPathComponent>();
        // The first point prints as 0,1 for Vector3.forward, which shows that the returned points
        // carry the ground z in y.
        Func<Vector3, Vector3, string> find = (s, e) => string.Join(" ", path.FindPath(s, e).Select(v => $"{Mathf.RoundToInt(v.x)},{Mathf.RoundToInt(v.y)}"));
        // To (9, 9), going through 4 costs 8 + 8 = 16, against about 8.5 + 11 = 19.5 through 2.
        // The end (29, 0) is nearest point 5, which has no link, so only start and end come back.
        // Both ends of the last query are nearest point 1, so the path is empty.
        Assert.Equal(("0,1 0,0 0,8 8,8 9,9", "0,0 29,0", ""), (find(Vector3.forward, new Vector3(9, 0, 9)), find(Vector3.zero, new Vector3(29, 0, 0)), find(Vector3.zero, Vector3.right)));
        hero.Position = Vector3.zero;
        hero.FindPath(new Vector3(9, 0, 9), 0.3f);
        // 250 frames are about 8.3 s; the hero must stop within 0.6 of the goal.
        Run(250);
        Assert.True(!hero.IsMoving && Vector3.Distance(hero.Position, new Vector3(9, 0, 9)) < 0.6f);
    }

    [Fact]
    public void FightActorsNpcsAndTriggersKeepTheirState()
    {
        GlobalConfig.BattleGridMaxNum = 9;
        var f = Spawn<FightActor>(2, Info("F", 1), u => { u.OffestPos = 2; u.MaxTp = 10; u.TPGrowth = 3; });
        var anim = f.Body.GetComponent<Animator>();
        Run(12);
        f.Pos = 8;
        // After 12 frames, Tp is 1 of MaxTp 10, which fills the bar to 0.1.
        Assert.Equal((1, 0.1f, 8), (f.Tp, Fill(f, "SliderTp"), f.Pos));
        // A weaker knock-back keeps its own speed.
        f.Repel(0.1f, 1f, Vector3.back * 100);
        Run(5);
        float z = f.Position.z;
        // A second, weaker push must not replace the first: three more frames move the unit only
        // 0.1 further back.
        f.Repel(1f, 1f, Vector3.back * 1.5f);
        Run(3);
        Assert.Equal(z - 0.1f, f.Position.z, 3);
        f.Frozen(0.5f, "#00FFFF");
        f.Immortal(0.5f, 1.5f, "#FF0000");
        f.PlayWhiteLighting();
        // While frozen, the animator stops. While immortal, the scale is 1.5. During these
        // effects, white lighting does not start.
        Assert.True(anim.speed == 0f && f.Scale == Vector3.one * 1.5f && !f.WhiteLighting.enabled);
        // Twenty frames (about 0.67 s) outlast both 0.5 s effects, so the animator and scale are
        // restored and white lighting can run.
        Run(20);
        f.PlayWhiteLighting();
        f.UpdateShield(50);
        f.UpdateBuff(new Dictionary<int, BuffInfo> { { 1, new BuffInfo(1, 5, "EnumIcon,ui_pve_jy", "-1", 0f, null) }, { 2, new BuffInfo(2, 0, "EnumIcon,ui_pve_boss", "-1", 0f, null) } });
        Assert.True(anim.speed == 1f && f.Scale == Vector3.one && f.WhiteLighting.enabled);
        // Shield 50 against MaxHp 100 gives 0.5, and of the two buffs only the first ends up
        // shown.
        Assert.Equal((0.5f, "ui_pve_jy"), (Fill(f, "SliderShield"), Sprite(Clones(f, "ImageBuff").Single())));

        var hero = Spawn<MainPlayer>(1, Info("Hero"));
        var npc = Spawn<Npc>(7, Info("Npc"), u => { u.NpcRadius = 3; u.animName = new List<string> { "Idle01", "Idle02" }; u.animTime = 0.5f; });
        var under = npc.GetDummyNode(E_DummyType.Under).gameObject;
        var near = new List<bool>();
        Run(2);
        // The hook is set two frames after spawning. It records each change in nearness and shows
        // the select effect while the hero is near.
        npc.ActionMainPlayerNearNpc = (u, b) => { near.Add(b); npc.ShowSelectEffect = b; };
        Run(16);
        npc.SetHint(2);
        Assert.True(under.activeSelf && Part(npc, "Task").gameObject.activeSelf);
        // At z = 10, the hero is outside NpcRadius 3, so the hook reports false, the effect under
        // the npc turns off, and Idle01 is played.
        hero.Position = new Vector3(0, 0, 10);
        Run(20);
        Assert.True(near.SequenceEqual(new[] { true, false }) && !under.activeSelf && npc.Body.GetComponent<Animator>().GetBool("Idle01"));

        var hidden = Spawn<Trigger>(10, Info("Hidden"), u => u.IsHide = true);
        var own = Spawn<Trigger>(11, new UnitCreateInfo { ModelName = Model, Name = "Own", Owner = 1, MaxHp = 1, Hp = 1, Size = 1 });
        Run(5);
        // IsHide hides the trigger, and a trigger owned by player 1 has its collider turned off
        // and an effect on its head.
        Assert.False(hidden.Show || hidden.ModelRenderer[0].enabled || own.Body.GetComponent<Collider>().enabled);
        Assert.True(own.GetDummyNode(E_DummyType.Head).Find("vfx_sys_04(Clone)").gameObject.activeSelf);
        // The private chest-distance table is read by reflection. It holds the hidden chest 10 and
        // not the owned trigger 11, so removing 10 leaves it empty.
        var chests = (Dictionary<long, float>)typeof(XXHotfixInfo).GetField("dictChestDis", (System.Reflection.BindingFlags)36).GetValue(XXHotfixInfo.Instance);
        Assert.Equal(10f, chests[10]);
        UnitComponent.Instance.Remove(10);
        Assert.Empty(chests);
    }

    [Fact]
    public void HeadDisplaysFollowTheHeadAndShowNamesBarsAndNumbersByKind()
    {
        var hero = Spawn<MainPlayer>(1, Info("Hero"));
        var elite = Spawn<FightActor>(4, Info("Elite", 7), u => { u.ActorType = E_MonsterType.Elite; u.MaxTp = 10; u.Tp = 5; u.TPGrowth = 0; });
        var friend = Spawn<FightActor>(2, Info("Friend", 1));
        Run(1);
        var content = Part(hero, "");
        Vector3 before = content.localPosition;
        hero.Position = new Vector3(3, 0, 0);
        Run(1);
        // Moving the hero along +x moves its head content to the right on screen.
        Assert.True(content.localPosition.x > before.x);
        Assert.Equal(("Hero", "T"), (Text(hero, "TextName"), Text(hero, "TextTitle")));

        hero.GetComponent<MainHeadInfoComponent>().SetTalk("Hello");
        hero.GetComponent<MainHeadInfoComponent>().SetTag(E_HeadTagType.Fight);
        Run(30);
        Assert.True(Text(hero, "Talk/TextContent") == "Hello" && content.Find("Tag/Tag1").gameObject.activeSelf);

        // Tp 5 of 10 fills to 0.5, and an elite shows the ui_pve_jy icon.
        Assert.Equal((0.5f, "ui_pve_jy"), (Fill(elite, "SliderTp"), Sprite(Part(elite, "ImageMonster").gameObject)));
        elite.UpdateHp(40);
        elite.UpdateTp(10);
        Assert.Equal((0.4f, 1f), (Fill(elite, "SliderHp"), Fill(elite, "SliderTp")));
        // Type 0 gives a PhDamage number, 1 with crit an MgDamage number with a prefix, 2 Damage,
        // 3 AddBlood. Type -1 shows nothing. A dodge shows no number but a miss tag, so PhDamage
        // reads "5 6" and -7 shows as 7.
        foreach (var (type, damage, crit, dodge) in new[] { (0, 5, false, false), (1, -7, true, false), (2, 9, false, false), (3, 3, false, false), (-1, 4, false, false), (0, 8, false, true), (0, 6, false, false) })
        {
            elite.UpdateDamage(type, damage, crit, dodge, 0f);
        }
        Assert.Equal(new[] { "5 6", "暴7", "9", "3" }, new[] { "PhDamage", "MgDamage", "Damage", "AddBlood" }.Select(k => string.Join(" ", Clones(elite, k).Select(c => c.transform.Find("Text").GetComponent<Text>().text))));
        Assert.Equal("ui_zy_miss", Sprite(Clones(elite, "ImageBuffTag").Single()));
        Run(100);
        // The miss tag is gone after 100 frames.
        Assert.Empty(Clones(elite, "ImageBuffTag"));
        elite.UpdateDamage(0, 1, false, false, 0f);
        elite.UpdateDamage(0, 2, true, false, 0.2f);
        // The 0.2 s delay keeps the second number pending: one is shown, two exist counting
        // inactive ones.
        Assert.Equal((1, 2), (Clones(elite, "PhDamage").Length, Clones(elite, "PhDamage", false).Length));
        // A number still pending, and a shield update, find the head display disposed.
        UnitComponent.Instance.Remove(4);
        Run(10);
        elite.UpdateShield(3);
        friend.UpdateHp(0);
        Run(20);
        // A friend at hp 0 shows an empty bar, and its head display stays up for at least 20
        // frames but is hidden by 40.
        Assert.True(Fill(friend, "SliderHp") == 0f && Head(friend).activeSelf);
        Run(20);
        Assert.False(Head(friend).activeSelf);
    }

    [Fact]
    public void EffectsLiveDelayFlyAndPoolAndAtlasesGiveSprites()
    {
        var m = Spawn<Monster>(6, Info("M"));
        var effects = m.GetComponent<EffectComponent>();
        var head = m.GetDummyNode(E_DummyType.Head);
        // The timed effect uses 0.5 and 0.5 as its timings. It is inactive at 3 frames, active by
        // 18, and destroyed by 38, about 1.27 s.
        var timed = EffectFactory.Create(m, "vfx_sys_04", 0.5f, 0.5f, head);
        var kept = EffectFactory.Create(m, "vfx_jxyp01", -1, 0, null);
        var world = EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_jxyp01", -1, 0f, 1f, 0f);
        Run(3);
        GameObject model = head.Find("vfx_sys_04(Clone)").gameObject, still = effects.Get("vfx_jxyp01").EffectModel;
        // The kept effect's Result is the id EffectComponent stores for it, and each effect gets
        // its own id.
        Assert.True(!model.activeSelf && kept.Result == effects.Get("vfx_jxyp01").Id && timed.Result != kept.Result);
        // Creating the same world effect again returns the same Result as the first.
        Assert.Equal(world.Result, EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_jxyp01", -1, 0f, 1f, 0f).Result);
        Run(15);
        Assert.True(model.activeSelf);
        Run(20);
        effects.Remove("vfx_jxyp01");
        Run(1);
        Assert.True(model == null && still == null && effects.Get("vfx_jxyp01") == null);

        // Cache mode: no effect while preloading; then pooled.
        Define.IsCacheModel = true;
        CacheComponent.Instance.Preloading(new List<string> { "vfx_hit_01" });
        Assert.True(CacheComponent.Instance.IsPreloading("vfx_hit_01"));
        // While the name is still preloading, Create returns -1 and shows nothing.
        Assert.Equal(-1, EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_hit_01", 1f, 0f, 1f, 0f).Result);
        Run(5);
        var pooled = EffectFactory.Create(Vector3.zero, Vector3.zero, "vfx_hit_01", 0.1f, 0f, 1f, 0f);
        Run(15);
        var reused = CacheComponent.Instance.GetEffect("vfx_hit_01");
        // After its 0.1 s life, the pooled effect is back in the cache, inactive and parked at y
        // -200.
        Assert.True(!CacheComponent.Instance.IsPreloading("vfx_hit_01") && pooled.Result > 0 && !reused.activeSelf && reused.transform.position.y == -200);

        // Names with or without the "EnumIcon," prefix resolve. Unknown names give the placeholder
        // sprite, whose texture name is XXAtlas.Unknown.
        Assert.Equal("ui_pve_jy(Clone) ui_pve_boss(Clone) img_wenhao_tongyong img_wenhao_tongyong", string.Join(" ", new[] { "EnumIcon,ui_pve_jy", "ui_pve_boss", "EnumIcon,none", "none" }.Select(n => XXAtlas.Instance.GetSprite(n)).Select(x => x.texture.name == XXAtlas.Unknown ? x.texture.name : x.name)));
    }

    [Fact]
    public void SoundSettingsPlayAndTimersRun()
    {
        PlayerPrefs.SetString(XXSoundManager.Sound_Manager, "0.5,0.25,1,0.75,1,0,0");
        XXSoundManager.Init();
        XXSoundManager.Mute = true;
        XXSoundManager.SaveInfo();
        // Init reads the comma-separated settings: the second field gives VolumeSFX 0.25 and the
        // fourth gives Volume 0.75. Saving with Mute on turns the last field from 0 to 1.
        Assert.Equal((0.25f, 0.75f, "0.5,0.25,1,0.75,1,0,1"), (XXSoundManager.VolumeSFX, XXHotfixInfo.Instance.Volume, PlayerPrefs.GetString(XXSoundManager.Sound_Manager)));
        XXSoundManager.Mute = false;

        int ended = 0;
        XXSoundManager.Play("audio_skill_01", false, () => ended++);
        XXSoundPool.Instance.LoadAllSound();
        // After two frames, both end callbacks have fired, in play order, and the Type1 clip is
        // audio_button_01.
        XXSoundManager.PlaySFX(XXSoundPool.Instance.GetAudioClip(E_SoundType.Type1), false, 0f, () => ended++);
        Run(2);
        Assert.Equal(2, ended);
        Assert.Equal(new[] { "audio_skill_01", "audio_button_01" }, Host.PlayedClips);

        // Timers fire once: in time, at once, or when disposed.
        int fired = 0;
        XXTimer.CreateTimer(() => fired++, 0.2f);
        XXDelayWorker.CreateDelay(() => fired += 10, 2);
        XXTimer.CreateTimer(() => fired += 100, 0f);
        XXTimer.CreateTimer(() => fired += 1000, 5f);
        // Disposing the 5 s timer fires it at once. After 3 frames, that 1000 and the zero timer's
        // 100 give 1100.
        XXTimer.TimerList.Values.Last().Dispose();
        Run(3);
        Assert.Equal(1100, fired);
        // By 9 frames (0.3 s), the 0.2 s timer and the delay worker have fired too, and both lists
        // are empty.
        Run(6);
        Assert.True(fired == 1111 && XXTimer.TimerList.Count == 0 && XXDelayWorker.WorkerList.Count == 0);

        Assert.Equal(320, XXAudioCompression.Decode(XXAudioCompression.Encode(new float[330])).Length);
    }
}
