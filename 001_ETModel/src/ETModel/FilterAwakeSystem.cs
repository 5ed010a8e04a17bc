/*
 * Runs FilterComponent.Load when the component awakes and again whenever the load systems run.
 */
namespace ETModel
{
	[ObjectSystem]
	public class FilterAwakeSystem : AwakeSystem<FilterComponent>
	{
		public override void Awake(FilterComponent self)
		{
			self.Load();
		}
	}

	[ObjectSystem]
	public class FilterLoadSystem : LoadSystem<FilterComponent>
	{
		public override void Load(FilterComponent self)
		{
			self.Load();
		}
	}
}
