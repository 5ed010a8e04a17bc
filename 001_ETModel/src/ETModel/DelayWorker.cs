/*
 * Runs a callback after some frames: CreateDelay calls it at once for frame zero or less,
 * otherwise arms a new worker with Create and lists it by Id. Awake hooks Update to
 * Init.UpdatePerFrameEvent; when counting ends, Dispose runs the callback, unlists the worker and
 * unhooks it.
 */
using System.Collections.Generic;

namespace ETModel
{
	[ObjectSystemAttribute]
	public class DelayAwakeSystem : AwakeSystem<XXDelayWorker> 
	{
		public override void Awake(XXDelayWorker self)
		{
			self.Awake();
		}
	}

	/// <summary>
	/// 延迟若干帧执行回调
	/// </summary>
	public class XXDelayWorker : Entity
	{
		/// <summary>
		/// 池
		/// </summary>
		public static Dictionary<long, XXDelayWorker> WorkerList = new Dictionary<long, XXDelayWorker>();

		int frame__ = 0;
		CallBack callBack__ = null;
		int count__ = 0;
		bool bStart__ = false;

		public static void CreateDelay(CallBack callBack,int frame)
		{
            if (frame <= 0)
            {
                callBack?.Invoke();
                return;
            }
            XXDelayWorker worker = ComponentFactory.Create<XXDelayWorker>();
			worker.Create(callBack,frame);
			WorkerList.Add(worker.Id,worker);
		}

		public void Awake()
		{
			frame__ = 0;
			callBack__ = null;
			count__ = 0;
			bStart__ = false;

			Init.UpdatePerFrameEvent += Update;
		}

		/// <summary>
		/// With frame 2, count goes 0 to 1, then 1 to 2, then 2 to 3 while stopping, and the fourth
		/// Update disposes the worker.
		/// </summary>
		public void Update( float time_elapse )
		{
			if (bStart__)
			{
				if (count__ >= frame__)
				{
					bStart__ = false;
				}
				++count__;
			}
			else if (count__ > 0)
			{
				count__ = 0;
				this.Dispose();
			}
		}

		/// <summary>
		/// The IsDisposed guard keeps the callback from running twice.
		/// </summary>
		public override void Dispose()
		{
			if( this.IsDisposed )
			{
				return;
			}

			if (callBack__ != null)
			{
				callBack__();
			}
			WorkerList.Remove(Id);

			base.Dispose();
			Init.UpdatePerFrameEvent -= Update;
		}

		public void Create(CallBack callBack,int frame)
		{
			this.callBack__ = callBack;
			this.frame__ = frame;
			bStart__ = true;
			count__ = 0;
		}


	}
}
