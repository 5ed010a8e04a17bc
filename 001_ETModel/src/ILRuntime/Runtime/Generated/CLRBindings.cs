/*
 * Connects the interpreter domain to direct call handlers for compiled types, so hot-update code
 * that calls these members does not go through reflection. Initialize takes an AppDomain and calls
 * Register on each binding class in turn. Each class, such as ETModel_FightActor_Binding, holds
 * handlers that read arguments off the interpreter stack and call the real member. It needs to run
 * on the domain before interpreted code is executed; otherwise those calls fall back to
 * reflection.
 */
namespace ILRuntime.Runtime.Generated
{
    public class CLRBindings
    {
        /// <summary>
        /// Registers every binding of this folder with the domain.
        /// </summary>
        public static void Initialize(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Each call adds the handlers for one compiled type, or one closed generic
            // instantiation, to app.
            ETModel_FightActor_Binding.Register(app);
            ETModel_GameNoticeConfig_Binding.Register(app);
            ETModel_GameNoticeData_Binding.Register(app);
            ETModel_GameObjectHelper_Binding.Register(app);
            ETModel_GateIP_Binding.Register(app);
            ETModel_GlobalConfig_Binding.Register(app);
            ETModel_MVector3_Binding.Register(app);
            ETModel_MainPlayer_Binding.Register(app);
            ETModel_MessageAttribute_Binding.Register(app);
            ETModel_MessageDispatherComponent_Binding.Register(app);
            ETModel_MessageInfo_Binding.Register(app);
            ETModel_MessageProxy_Binding.Register(app);
            ETModel_Monster_Binding.Register(app);
            ETModel_NetworkComponent_Binding.Register(app);
            ETModel_NetworkHelper_Binding.Register(app);
            ETModel_Npc_Binding.Register(app);
            ETModel_OpcodeTypeComponent_Binding.Register(app);
            ETModel_PingComponent_Binding.Register(app);
            ETModel_ProtobufHelper_Binding.Register(app);
            // Generic bindings are per closed type. This one covers UnOrderMultiMap with Type keys
            // and interpreted-object values. The TaskAwaiter and Task entries below each cover one
            // instantiation that hot-update code awaits.
            ETModel_UnOrderMultiMap_2_Type_ILTypeInstance_Binding.Register(app);
            ETModel_UnitCreateInfo_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_AssetBundle_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_AvatarPreview_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_Boolean_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_FightActor_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_GameObject_Binding.Register(app);
            // Awaiters, tasks and completion sources over the message adaptor carry hot-update
            // message objects, which compiled code sees wrapped in Adapt_IMessage.Adaptor.
            System_Runtime_CompilerServices_TaskAwaiter_1_Google_Protobuf_Adapt_IMessage_Binding_Adaptor_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_Int64_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_MainPlayer_Binding.Register(app);
            System_Runtime_CompilerServices_TaskAwaiter_1_Monster_Binding.Register(app);
            System_Threading_Tasks_TaskCompletionSource_1_Google_Protobuf_Adapt_IMessage_Binding_Adaptor_Binding.Register(app);
            System_Threading_Tasks_Task_1_Google_Protobuf_Adapt_IMessage_Binding_Adaptor_Binding.Register(app);
            System_Threading_Tasks_Task_1_Int64_Binding.Register(app);
            System_Threading_Tasks_Task_1_MainPlayer_Binding.Register(app);
            System_Threading_Tasks_Task_1_Monster_Binding.Register(app);
            System_Threading_Tasks_Task_1_Npc_Binding.Register(app);
            System_Threading_Tasks_Task_1_Player_Binding.Register(app);
            System_Threading_Tasks_Task_1_Transfer_Binding.Register(app);
            System_Threading_Tasks_Task_1_Trigger_Binding.Register(app);
            System_Threading_Tasks_Task_Binding.Register(app);
            XXUnitBind_Binding.Register(app);
        }
    }
}
