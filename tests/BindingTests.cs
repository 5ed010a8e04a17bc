/*
 * Drives the ILRuntime bindings in three ways. The first runs the start-up chain until
 * Game.Hotfix.Update is set, then reads the interpreter domain back through reflection. The second
 * builds a bare domain with only CLRBindings registered. The third sends real messages from a
 * local game server into a handler registered through the bindings. Redirections are found in the
 * domain's RedirectMap by declaring type and member name, then run through a fresh ILIntepreter,
 * so each call goes through the binding's redirection body rather than a direct call. The
 * constructor sets up a per-test temporary persistent folder. Dispose quits the Host before
 * deleting that folder, so each test starts from its own scene and leaves no files behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ETModel;
using Google.Protobuf;
using ILRuntime.Runtime.Generated;
using ILRuntime.Runtime.Intepreter;
using UnityEngine;
using Xunit;
using Domain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace Tests
{
    /// <summary>
    /// Carries opcode 7 through its Message attribute. The redirection test expects
    /// OpcodeTypeComponent.GetOpcode to return 7 for this type, and to throw for MVector3, which
    /// has no such attribute.
    /// </summary>
    [Message(7)]
    public class Pong
    {
    }

    /// <summary>
    /// The ILRuntime bindings, the hot-update code entered through its domain, and the messages
    /// from the game server to the handlers of the hot-update code.
    /// </summary>
    public class BindingTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format has no dashes, so each test instance gets its own folder under the
        /// system temp path and runs do not share persisted data.
        /// </summary>
        private readonly string persistent = Path.Combine(Path.GetTempPath(), "etmodel-tests-" + Guid.NewGuid().ToString("N"));

        public BindingTests()
        {
            // Setup runs before any test body. It points the program at the repository root found
            // by FindRoot and at this temporary folder.
            Start.Program.Setup(Start.Program.FindRoot(), this.persistent);
        }

        public void Dispose()
        {
            // Host.Quit runs before the folder is removed. The existence check keeps Dispose from
            // throwing when nothing created the folder, and the recursive delete also clears its
            // subfolders.
            Host.Quit();
            if (Directory.Exists(this.persistent))
            {
                Directory.Delete(this.persistent, true);
            }
        }

        private static void RunUntil(Func<bool> done)
        {
            // Every wait in this class goes through the shared StartTests helper with the same two
            // arguments.
            StartTests.RunUntil(done, 0, 20);
        }

        /// <summary>
        /// Runs the start-up chain to the hand-over; gives the domain LoadHotfixAssembly made.
        /// </summary>
        private static Domain StartChain()
        {
            Start.Program.BuildScene();
            // The hand-over is detected by Game.Hotfix.Update becoming non-null. RunUntil keeps
            // stepping the host until then.
            RunUntil(() => Game.Hotfix.Update != null);
            // The domain is held in Hotfix's private instance field appDomain, so it is read by
            // reflection. If that field is renamed, GetField returns null and this line throws.
            return (Domain)typeof(Hotfix).GetField("appDomain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Hotfix);
        }

        /// <summary>
        /// The bound member's redirection, run on the interpreter's stack.
        /// </summary>
        private static object Call(Domain domain, Type type, string name, object instance, params object[] args)
        {
            // Single throws when no redirection or more than one matches the type and name.
            // Overloaded members therefore cannot be called through this helper, and the tests
            // only pick names that are unique per type.
            MethodBase method = domain.RedirectMap.Keys.Single(m => m.DeclaringType == type && m.Name == name);
            // Each call builds a new interpreter over the same domain. The instance is null for
            // static members and for constructors pushed with newobj.
            return new ILIntepreter(domain).Call(method, instance, args);
        }

        [Fact]
        public void LoadHotfixAssemblyRegistersEveryBindingAndEntersTheHotUpdateCodeThroughItsDomain()
        {
            Domain domain = StartChain();

            // The hot-update code came from the bundle's bytes, not from a file.
            Assert.Equal("ETHotfix", Game.Hotfix.Update.Method.DeclaringType.Namespace);
            // An assembly loaded from a byte array reports an empty Location. That is how the test
            // shows no file was used.
            Assert.Equal("", Game.Hotfix.Update.Method.DeclaringType.Assembly.Location);

            // A handler is registered only when its member's lookup found the member.
            HashSet<MethodInfo> registered = domain.RedirectMap.Values.Select(d => d.Method)
                .Concat(domain.FieldGetterMap.Values.Select(d => d.Method))
                .Concat(domain.FieldSetterMap.Values.Select(d => d.Method)).ToHashSet();
            // Generated binding classes are recognised by sharing CLRBindings's namespace and
            // ending in _Binding. The pinned count of 41 makes any binding added or dropped fail
            // here.
            Type[] bindings = typeof(CLRBindings).Assembly.GetTypes().Where(t => t.Namespace == typeof(CLRBindings).Namespace && t.Name.EndsWith("_Binding")).ToArray();
            Assert.Equal(41, bindings.Length);
            foreach (Type binding in bindings)
            {
                // A binding's handlers are its own static non-public methods. WriteBackInstance is
                // left out because it is not expected among the registered handlers.
                MethodInfo[] handlers = binding.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name != "WriteBackInstance").ToArray();
                Assert.NotEmpty(handlers);
                // The failure message names the binding and the handler that has no entry in the
                // redirect, getter or setter maps.
                Assert.All(handlers, h => Assert.True(registered.Contains(h), binding.Name + "." + h.Name));
            }
            // The number of types given a default-instance creator is pinned as well.
            Assert.Equal(11, domain.CreateDefaultInstanceMap.Count);
        }

        [Fact]
        public void OneRedirectionOfEachBindingCallsItsMemberAndLeavesTheResultInTheReturnSlot()
        {
            // A bare domain with only the bindings registered. No hot-update assembly is loaded,
            // so this test needs neither the start-up chain nor the temporary folder.
            Domain domain = new Domain();
            CLRBindings.Initialize(domain);
            object C(Type type, string name, object instance, params object[] args) => Call(domain, type, name, instance, args);
            object o = null;

            // The interpreter keeps enums, bools and ushorts as int: CheckCLRTypes converts them.
            FightActor actor = new FightActor();
            // The enum goes in as its int value. Setting Boss makes get_IsBoss return true, which
            // comes back boxed as a bool.
            C(typeof(FightActor), "set_ActorType", actor, (int)E_MonsterType.Boss);
            Assert.Equal(true, C(typeof(FightActor), "get_IsBoss", actor));
            C(typeof(FightActor), "set_Tp", actor, 5);
            Assert.Equal(5, C(typeof(FightActor), "get_Tp", actor));
            MainPlayer player = new MainPlayer();
            // The bool property is set by passing 1, the int form the interpreter uses.
            C(typeof(MainPlayer), "set_MoveEnable", player, 1);
            Assert.True(player.MoveEnable);
            Monster monster = new Monster();
            C(typeof(Monster), "set_MonsterType", monster, (int)E_MonsterType.Elite);
            Assert.Equal(E_MonsterType.Elite, monster.MonsterType);
            // Without its effect, an Npc drops the write.
            Npc npc = new Npc();
            C(typeof(Npc), "set_ShowSelectEffect", npc, 1);
            Assert.Equal(false, C(typeof(Npc), "get_ShowSelectEffect", npc));

            Assert.Same(GameNoticeConfig.Instance, C(typeof(GameNoticeConfig), "get_Instance", null));
            Assert.IsType<GameNoticeData>(C(typeof(GameNoticeData), ".ctor", null));
            GameObject go = new GameObject("go");
            GameObject child = new GameObject("child");
            // GameObjectHelper.Get finds the child under the key "child" held in the
            // ReferenceCollector's data list.
            go.AddComponent<ReferenceCollector>().data.Add(new ReferenceCollectorData { key = "child", gameObject = child });
            Assert.Same(child, C(typeof(GameObjectHelper), "Get", null, go, "child"));
            o = child.AddComponent<XXUnitBind>();
            // Field getters take the instance by ref. A fresh XXUnitBind reads its ID as -1, boxed
            // as a long.
            Assert.Equal(-1L, domain.FieldGetterMap[typeof(XXUnitBind).GetField("ID")](ref o));
            o = null;
            // A static field is read with a null instance, so o is cleared first.
            Assert.Equal(GlobalConfig.Correction, domain.FieldGetterMap[typeof(GlobalConfig).GetField("Correction")](ref o));
            domain.FieldSetterMap[typeof(PingComponent).GetField("Ping")](ref o, 3.5f);
            Assert.Equal(3.5f, PingComponent.Ping);
            // Ping is static, so it is set back to 0 to keep 3.5 from leaking into later tests.
            PingComponent.Ping = 0;
            UnitCreateInfo info = new UnitCreateInfo { Hp = 5 };
            C(typeof(UnitCreateInfo), "Dispose", info);
            // Dispose on UnitCreateInfo sets Hp back to 1, not 0.
            Assert.Equal(1, info.Hp);

            Assert.Equal(10002, C(typeof(GateIP), "get_port", new GateIP { ip = "127.0.0.1", port = 10002 }));
            Assert.Equal(4, C(typeof(MVector3), "get_Y", new MVector3 { Y = 4 }));
            MVector3 read = (MVector3)C(typeof(ProtobufHelper), "FromBytes", null, typeof(MVector3), ProtobufHelper.ToBytes(new MVector3 { X = 1, Z = 3 }), 0, 4);
            // Only X and Z were serialised, so Y reads back as its default 0.
            Assert.Equal((1, 0, 3), (read.X, read.Y, read.Z));
            // Opcode comes back as a ushort, so the expected values are cast to match the boxed
            // type.
            Assert.Equal((ushort)9, C(typeof(MessageAttribute), "get_Opcode", new MessageAttribute(9)));
            Assert.Equal((ushort)7, C(typeof(OpcodeTypeComponent), "GetOpcode", new OpcodeTypeComponent(), typeof(Pong)));
            // A type with no Message attribute makes GetOpcode throw exactly Exception, not a
            // subclass.
            Assert.Throws<Exception>(() => C(typeof(OpcodeTypeComponent), "GetOpcode", new OpcodeTypeComponent(), typeof(MVector3)));
            Assert.IsType<ProtobufPacker>(C(typeof(NetworkComponent), "get_MessagePacker", new NetOuterComponent()));
            // newobj pushes the new value; a constructor called on a local fills the local.
            Assert.Equal("m", ((MessageInfo)C(typeof(MessageInfo), ".ctor", null, 7, "m")).Message);
            // Passing default(MessageInfo) as the instance takes the constructor-on-a-local path.
            // The filled value is returned, and its Opcode reads 8.
            object local = C(typeof(MessageInfo), ".ctor", default(MessageInfo), 8, "n");
            Assert.Equal((ushort)8, C(typeof(MessageInfo), "get_Opcode", local));

            // The closed generic type is itself the declaring type of its redirections, so its
            // members are looked up by that exact type.
            Type map = typeof(UnOrderMultiMap<Type, ILTypeInstance>);
            object types = C(map, ".ctor", null);
            C(map, "Add", types, typeof(Pong), new ILTypeInstance());
            Assert.Equal(true, C(map, "ContainsKey", types, typeof(Pong)));
            // get_Item returns the list of values stored under the key; here it holds the one
            // instance added.
            Assert.Single((List<ILTypeInstance>)C(map, "get_Item", types, typeof(Pong)));

            // Awaiting: an adaptor's script object is what the script gets back.
            Assert.Same(Task.Factory, C(typeof(Task), "get_Factory", null));
            Assert.IsType<TaskAwaiter>(C(typeof(Task), "GetAwaiter", Task.CompletedTask));
            ILTypeInstance script = new ILTypeInstance();
            Adapt_IMessage.Adaptor adaptor = new Adapt_IMessage.Adaptor(script);
            Type source = typeof(TaskCompletionSource<Adapt_IMessage.Adaptor>);
            object tcs = C(source, ".ctor", null);
            C(source, "SetResult", tcs, adaptor);
            Task<Adapt_IMessage.Adaptor> task = (Task<Adapt_IMessage.Adaptor>)C(source, "get_Task", tcs);
            // GetResult on an adaptor awaiter returns the script instance the adaptor wraps, not
            // the adaptor itself.
            Assert.Same(script, C(typeof(TaskAwaiter<Adapt_IMessage.Adaptor>), "GetResult", task.GetAwaiter()));
            Assert.Equal(5L, C(typeof(TaskAwaiter<long>), "GetResult", Task.FromResult(5L).GetAwaiter()));
            Assert.Equal(true, C(typeof(TaskAwaiter<bool>), "GetResult", Task.FromResult(true).GetAwaiter()));
            int awaited = 0;
            // There are thirteen result types. For each one, only the Task<T> and TaskAwaiter<T>
            // types that have any redirection are called.
            foreach (Type t in new[] { typeof(long), typeof(bool), typeof(MainPlayer), typeof(Monster), typeof(Npc), typeof(Player), typeof(Transfer), typeof(Trigger), typeof(Adapt_IMessage.Adaptor), typeof(AssetBundle), typeof(AvatarPreview), typeof(FightActor), typeof(GameObject) })
            {
                // A completed Task<T> is built by reflection because T varies. Value types get
                // default(T) from Activator and reference types get null.
                object done = typeof(Task).GetMethod("FromResult").MakeGenericMethod(t).Invoke(null, new object[] { t.IsValueType ? Activator.CreateInstance(t) : null });
                object awaiter = done.GetType().GetMethod("GetAwaiter").Invoke(done, null);
                // Each bound task type adds 1 after its redirected GetAwaiter is shown to equal
                // the real awaiter.
                if (domain.RedirectMap.Keys.Any(m => m.DeclaringType == done.GetType()))
                {
                    Assert.Equal(awaiter, C(done.GetType(), "GetAwaiter", done));
                    awaited++;
                }
                // Each bound awaiter type adds 100 after get_IsCompleted returns true on the
                // completed task.
                if (domain.RedirectMap.Keys.Any(m => m.DeclaringType == awaiter.GetType()))
                {
                    Assert.Equal(true, C(awaiter.GetType(), "get_IsCompleted", awaiter));
                    awaited += 100;
                }
            }
            // Since at most thirteen types add to each part, 908 can only mean 9 awaiter types at
            // 100 each plus 8 task types at 1 each. One binding more or fewer changes the total.
            Assert.Equal(908, awaited);
        }

        [Fact]
        public void AMessageFromTheGameServerReachesTheHandlerTheHotUpdateCodeRegistered()
        {
            Domain domain = StartChain();
            object C(Type type, string name, object instance, params object[] args) => Call(domain, type, name, instance, args);
            // Console output is captured so the error lines can be checked. The finally block
            // restores the original writer even when an assertion fails.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                // The server is built with 0, and its actual port is read back from server.Port
                // below.
                using (GameServer.Server server = new GameServer.Server(0))
                {
                    // What the hot-update code does, through the bindings.
                    List<(Session, MVector3)> received = new List<(Session, MVector3)>();
                    // The handler casts the message to MVector3 and records the session it came in
                    // on.
                    Action<Session, object> handle = (session, message) => received.Add((session, (MVector3)message));
                    IPEndPoint address = (IPEndPoint)C(typeof(NetworkHelper), "ToIPEndPoint", null, new GateIP { ip = "127.0.0.1", port = server.Port });
                    // Opcode 101 is bound to a MessageProxy built for MVector3 and the handle
                    // delegate. Registration goes through the dispatcher component on Game.Scene,
                    // as the hot-update code does it.
                    C(typeof(MessageDispatherComponent), "RegisterHandler", Game.Scene.GetComponent<MessageDispatherComponent>(), 101, C(typeof(MessageProxy), ".ctor", null, typeof(MVector3), handle));
                    Session gate = (Session)C(typeof(NetworkComponent), "Create", Game.Scene.GetComponent<NetOuterComponent>(), address);
                    // Nothing is sent until the server has counted the connected client.
                    RunUntil(() => server.ClientCount == 1);

                    // Opcode 102 has no handler and is only logged. The 101 sent after it still
                    // arrives, so received holds exactly one entry.
                    server.Send(102, new byte[0]);
                    server.Send(101, ProtobufHelper.ToBytes(new MVector3 { X = 1, Y = 2, Z = 3 }));
                    RunUntil(() => received.Count == 1);
                    Assert.Same(gate, received[0].Item1);
                    Assert.Equal((1, 2, 3), (received[0].Item2.X, received[0].Item2.Y, received[0].Item2.Z));
                    Assert.Contains("[Error] no handler for message 102", log.ToString());

                    // A body that does not read is logged, and the session goes on.
                    server.Send(101, new byte[] { 0xFF });
                    // The 0xFF body fails to parse and adds nothing. The empty body decodes to a
                    // default MVector3 and becomes the second entry, which shows that the session
                    // survived the bad body.
                    server.Send(101, new byte[0]);
                    RunUntil(() => received.Count == 2);
                    Assert.Equal(0, received[1].Item2.X);
                    Assert.Contains("[Error] System.IO.InvalidDataException", log.ToString());

                    // The server going away ends the session.
                    server.Dispose();
                    RunUntil(() => gate.IsDisposed);
                    Assert.True(gate.IsDisposed);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
