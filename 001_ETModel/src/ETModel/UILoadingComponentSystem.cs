/*
 * Hooks UILoadingComponent into the event system: Awake forwards to the component's Awake once,
 * and Update forwards to its Update every frame.
 */
namespace ETModel
{
    [ObjectSystem]
    public class UILoadingComponentAwakeSystem : AwakeSystem<UILoadingComponent>
    {
        public override void Awake(UILoadingComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class UILoadingComponentUpdateSystem : UpdateSystem<UILoadingComponent>
    {
        public override void Update(UILoadingComponent self)
        {
            self.Update();
        }
    }
}
