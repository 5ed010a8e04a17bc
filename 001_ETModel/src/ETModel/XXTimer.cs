/*
 * Runs one-shot delayed callbacks from Init.UpdatePerFrameEvent. CreateTimer calls back at once
 * for a delay of zero or less. Otherwise it arms a timer with Create and keeps it in the static
 * TimerList by Id. Update, subscribed in Awake, runs until FTime passes and then disposes the
 * timer, and Dispose runs the callback, removes the entry and unsubscribes.
 */
using System.Collections.Generic;

namespace ETModel
{
	[ObjectSystemAttribute]
	public class TimerAwakeSystem : AwakeSystem<XXTimer>
	{
		public override void Awake(XXTimer self)
		{
			self.Awake();
		}
	}

	public class XXTimer : Entity
	{
		public float FTime;
		CallBack callBack__;
		private float time__;
		private bool bStart__;

		public static void CreateTimer(CallBack callBack, float time)
		{
			if (time <= 0)
			{
				if (callBack != null)
				{
					callBack();
				}
				return;
			}
			XXTimer timer = ComponentFactory.Create<XXTimer>();
			timer.Create(callBack, time);
			TimerList.Add(timer.Id, timer);
		}

		public static Dictionary<long, XXTimer> TimerList = new Dictionary<long, XXTimer>();

		public void Awake()
		{
			FTime = 0f;
			callBack__ = null;
			time__ = 0f;
			bStart__ = false;
			Init.UpdatePerFrameEvent += Update;
		}

		public void Update(float time_elapse)
		{
			if (bStart__)
			{
				// With FTime 1 and 0.5 per frame, time__ reads 0, 0.5, 1; at 1 the timer stops,
				// and the next frame disposes it.
				if (time__ >= FTime)
				{
					bStart__ = false;
				}
				time__ += time_elapse;
			}
			else
			{
				if (time__ > 0)
				{
					time__ = 0;

					Dispose();
				}
			}
		}

		public override void Dispose()
		{
			if (IsDisposed)
			{
				return;
			}
			if (callBack__ != null)
			{
				callBack__();
			}

			TimerList.Remove(this.Id);
			base.Dispose();
			Init.UpdatePerFrameEvent -= Update;
		}

		public void Create(CallBack callBack, float time)
		{
			callBack__ = callBack;
			FTime = time;
			bStart__ = true;
			time__ = 0;
		}
	}
}
