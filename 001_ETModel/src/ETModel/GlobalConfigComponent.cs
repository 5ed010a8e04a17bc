/*
 * Reads the global settings when the component awakes. The awake system forwards to Awake, which
 * publishes the component as Instance and parses ConfigHelper's global JSON text. Dispose clears
 * Instance.
 */
using System.Text.Json;

namespace ETModel
{
    [ObjectSystem]
    public class GlobalConfigComponentAwakeSystem : AwakeSystem<GlobalConfigComponent>
    {
        public override void Awake(GlobalConfigComponent self)
        {
            self.Awake();
        }
    }

    public class GlobalConfigComponent : Component
    {
        public static GlobalConfigComponent Instance;
        public GlobalProto GlobalProto;

        public void Awake()
        {
            Instance = this;
            // IncludeFields is needed because GlobalProto keeps its settings in public fields,
            // which the serializer ignores by default.
            this.GlobalProto = JsonSerializer.Deserialize<GlobalProto>(ConfigHelper.GetGlobal(), new JsonSerializerOptions { IncludeFields = true });
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            Instance = null;
        }
    }
}
