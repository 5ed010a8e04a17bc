/*
 * Runs an effect GameObject over time. Init sets the timings and subscribes Update to the
 * per-frame event. Update waits out DelayTime, then shows the model and may shake the camera, then
 * counts down LifeTime, moving the model toward a target if one was given. When LifeTime runs out,
 * Dispose unsubscribes and either returns the model to the CacheComponent pool or destroys it and
 * unloads its bundle. A LifeTime of -1 means the effect never expires on its own.
 */
using UnityEngine;
namespace ETModel
{
    /// <summary>
    /// 游戏内特效
    /// </summary>
    public class Effect : Entity
    {
        /// <summary>
        /// 模型
        /// </summary>
        public GameObject EffectModel { get; set; }

        /// <summary>
		/// 生命时间
		/// </summary>
		public float LifeTime { get; set; }

        /// <summary>
		/// 延迟时间
		/// </summary>
		public float DelayTime { get; set; }

        /// <summary>
        /// 震动距离
        /// </summary>
        public float CamShakeDis { get; set; }


        /// <summary>
        /// 特效名字,缓存用
        /// </summary>
        public string EffectName = "-1";


        /// <summary>
        /// Flight state used only by the targeted Init; the other Init resets it so a reused effect
        /// does not keep moving.
        /// </summary>
        private Vector3 endPos__ = Vector3.zero;
        private Vector3 dir__ = Vector3.zero;
        private bool bFlight__;
        private float fSpeed__;

        public void Init(string name, float time, float delaytime, float shake)
        {
            DelayTime = delaytime;
            LifeTime = time;
            EffectName = name;
            CamShakeDis = shake;

            bFlight__ = false;
            endPos__ = Vector3.zero;
            dir__ = Vector3.zero;
            fSpeed__ = 0;

            // Each Init call adds another Update subscription, and Dispose removes one, so Init
            // should run once per use.
            ETModel.Init.UpdatePerFrameEvent += Update;
        }
        public void Init(string name, float time, float delaytime, float shake, Vector3 targetPos)
        {
            DelayTime = delaytime;
            LifeTime = time;
            EffectName = name;
            CamShakeDis = shake;

            bFlight__ = true;
            endPos__ = targetPos;
            // The model's current position is read here, so EffectModel must be assigned before
            // this overload is called.
            dir__ = (targetPos - EffectModel.transform.position).normalized;
            // For example, a target 10 units away with LifeTime 2 gives a speed of 5 units per
            // second, so the model arrives as LifeTime runs out.
            fSpeed__ = Vector3.Distance(targetPos, EffectModel.transform.position) / LifeTime;
            // Looks along the direction flattened onto the ground plane, so the model turns but
            // does not tilt up or down.
            EffectModel.transform.LookAt(EffectModel.transform.position + new Vector3(dir__.x, 0, dir__.z));

            ETModel.Init.UpdatePerFrameEvent += Update;
        }

		public void Update(float time_elapse)
		{
            if (IsDisposed)
            {
                return;
            }
            
            // With a delay of 0.5 and frames of 0.2, DelayTime goes 0.3, then 0.1, then -0.1. The
            // model appears on the third frame, and the lifetime countdown starts in that same
            // frame.
            if (DelayTime >= 0)
            {
                DelayTime -= Time.deltaTime;
                if (DelayTime <= 0f)
                {
                    if (EffectModel == null)
                    {
                        // Without a model, the delay is held at 0, so the activation is tried
                        // again every frame until a model is assigned.
                        DelayTime = 0f;
                        return;
                    }

                    EffectModel.SetActive(true);
                    
                    if (CamShakeDis > 0 && CameraShake.CanShake)
                    {
                        CameraShake.Shake(CamShakeDis, null);
                    }
                }
                else
                {
                    return;
                }
            }

            // Effects with LifeTime -1 stay until something disposes them, such as
            // EffectComponent.Remove.
            if (LifeTime == -1)
            {
                return;
            }

			// Expiry happens on the frame after LifeTime drops below zero, not on the frame it
			// crosses zero.
			if (LifeTime < 0) 
			{
                LifeTime = 0;
                Dispose();
			}
			else 
			{
                LifeTime -= Time.deltaTime;
                if (bFlight__)
                {
                    EffectModel.transform.position += dir__ * fSpeed__ * Time.deltaTime;
                }
			}
		}
        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            CamShakeDis = 0;
            ETModel.Init.UpdatePerFrameEvent -= Update;

            if (EffectModel != null)
            {
                // When pooling is on, the model is stored under EffectName, so EffectName must
                // match the bundle name that CacheComponent later unloads.
                if (Define.IsCacheModel)
                {
                    CacheComponent.Instance.AddEffect(EffectName, EffectModel);
                    EffectModel = null;
                }
                else
                {
                    GameObject.Destroy(EffectModel);
                    EffectModel = null;
                    if (!EffectName.IsInvalid())
                    {
                        ResourcesComponent.Instance.UnloadBundle(EffectName);
                    }
                }
            }

            base.Dispose();
        }
    }
}
