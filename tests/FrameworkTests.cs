/*
 * Provides ETModel framework test types and tests. Probe records every lifecycle call made by its
 * Awake, Update and Load systems, and two events share the name ProbeEvent, one of which throws.
 * The constructor registers this assembly with the event system as the Hotfix DLL so these
 * ObjectSystem and Event classes are picked up. Dispose closes the game after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace Tests
{
    public class Probe : Component
    {
        public readonly List<string> Calls = new List<string>();
    }

    public class ProbeEntity : Entity
    {
    }

    [ObjectSystem]
    public class ProbeAwakeSystem : AwakeSystem<Probe, string>
    {
        public override void Awake(Probe self, string a)
        {
            self.Calls.Add("awake " + a);
        }
    }

    [ObjectSystem]
    public class ProbeUpdateSystem : UpdateSystem<Probe>
    {
        public override void Update(Probe self)
        {
            self.Calls.Add("update");
        }
    }

    [ObjectSystem]
    public class ProbeLoadSystem : LoadSystem<Probe>
    {
        public override void Load(Probe self)
        {
            self.Calls.Add("load");
        }
    }

    public static class ProbeEvents
    {
        /// <summary>
        /// Static and shared across tests, so the event test clears it before running.
        /// </summary>
        public static readonly List<string> Runs = new List<string>();
    }

    [Event("ProbeEvent")]
    public class ProbeFailingEvent : AEvent
    {
        public override void Run()
        {
            // Throws so the test can show that the other ProbeEvent handler still runs.
            throw new InvalidOperationException("probe");
        }
    }

    [Event("ProbeEvent")]
    public class ProbeEvent : AEvent
    {
        public override void Run()
        {
            ProbeEvents.Runs.Add("ProbeEvent");
        }
    }

    /// <summary>
    /// The rules the start-up chain rests on: component and system lifecycle, named events, the
    /// sync context, the XML configs and the version gate.
    /// </summary>
    public class FrameworkTests : IDisposable
    {
        public FrameworkTests()
        {
            Game.EventSystem.Add(DLLType.Hotfix, typeof(FrameworkTests).Assembly);
        }

        public void Dispose()
        {
            Game.Close();
        }

        [Fact]
        public void SystemsRunUntilDisposalAndAnEntityDisposesItsComponents()
        {
            // Creating with an argument runs the awake system with that argument, which Update and
            // Load then follow.
            Probe probe = ComponentFactory.Create<Probe, string>("a");
            Game.EventSystem.Update();
            Game.EventSystem.Load();
            Assert.Equal(new[] { "awake a", "update", "load" }, probe.Calls);

            probe.Dispose();
            // Disposing twice does not throw. After disposal Update reaches nothing, so Calls
            // stays at three.
            probe.Dispose();
            Game.EventSystem.Update();
            Assert.True(probe.IsDisposed);
            Assert.Equal(3, probe.Calls.Count);

            ProbeEntity entity = ComponentFactory.CreateWithId<ProbeEntity>(42);
            Assert.Equal(42, entity.Id);
            Probe child = entity.AddComponent<Probe>();
            Assert.Same(entity, child.GetParent<ProbeEntity>());
            // An entity holds one component per type, so a second AddComponent<Probe> throws.
            Assert.Throws<Exception>(() => entity.AddComponent<Probe>());
            entity.Dispose();
            Assert.True(child.IsDisposed);
            Assert.Null(entity.GetComponent<Probe>());
            // Each Create gives a new entity its own id.
            Assert.NotEqual(ComponentFactory.Create<ProbeEntity>().Id, ComponentFactory.Create<ProbeEntity>().Id);
        }

        [Fact]
        public void ANamedEventReachesEveryHandlerEvenWhenOneThrows()
        {
            ProbeEvents.Runs.Clear();
            Game.EventSystem.Run("ProbeEvent");
            // An unknown event name runs nothing and does not throw.
            Game.EventSystem.Run("NoSuchEvent");
            Assert.Equal(new[] { "ProbeEvent" }, ProbeEvents.Runs);
        }

        [Fact]
        public void AwaitContinuationsArePostedToTheSyncContextAndRunInItsUpdate()
        {
            SynchronizationContext saved = SynchronizationContext.Current;
            List<string> order = new List<string>();
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // The await inside Continue captures the one-thread context only while the call
            // starts. Restoring the saved context right after keeps the rest of the test off it.
            SynchronizationContext.SetSynchronizationContext(OneThreadSynchronizationContext.Instance);
            Task awaiting = Continue(tcs.Task, order);
            SynchronizationContext.SetSynchronizationContext(saved);

            tcs.SetResult(true);
            order.Add("after SetResult");
            OneThreadSynchronizationContext.Instance.Update();
            // SetResult does not run the continuation inline. It waits in the context until Update
            // runs it.
            Assert.Equal(new[] { "after SetResult", "continuation" }, order);
            Assert.True(awaiting.IsCompleted);
        }

        private static async Task Continue(Task task, List<string> order)
        {
            await task;
            order.Add("continuation");
        }

        [Fact]
        public void TheShippedXmlConfigsParseIntoRowsByKey()
        {
            string config = Path.Combine(Start.Program.FindRoot(), "001_ETModel", "StreamingAssets", "Config");
            VersionList versions = new VersionList(Path.Combine(config, "VersionListConfig.xml"));
            // Constructing a VersionList makes it VersionList.Instance.
            Assert.Same(versions, VersionList.Instance);
            Assert.True(versions.GetData("Beta1.0.2").OpenState);

            GameNoticeConfig notices = new GameNoticeConfig(Path.Combine(config, "GameNoticeConfig.xml"), 0);
            GameNoticeData notice = notices.GetData(1);
            Assert.False(notice.IsRead);
            Assert.Equal("Notice", notice.NoticeName);

            // The version gate: a closed entry and a missing entry both fail it.
            versions.Fill("<VersionList><VersionData Version=\"Beta1.0.2\" OpenState=\"0\"/></VersionList>");
            Assert.False(VersionList.Instance.CurVersionData.OpenState);
            versions.Fill("<VersionList><VersionData Version=\"Beta9\" OpenState=\"true\"/></VersionList>");
            Assert.Null(VersionList.Instance.CurVersionData);
            // OpenState reads both "0" and "true".
            Assert.True(versions.GetData("Beta9").OpenState);
        }
    }
}
