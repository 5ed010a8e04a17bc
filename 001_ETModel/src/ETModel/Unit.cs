/*
 * Defines the spawn data for a unit and the Unit base that wraps a scene GameObject (Body) for it.
 * Body must be assigned before Init, which collects animator parameters, dummy attachment nodes
 * and physics components, then copies stats, position and facing from a UnitCreateInfo. Afterwards
 * the Hp setter drives the Die and Reborn animations. Show and StealthHide switch renderers and
 * the head display, and Move, Play and the effect helpers handle motion and feedback. Dispose
 * resets the state and either returns Body to CacheComponent or destroys it and unloads its
 * bundle. Two ET systems forward Awake and Update to UnitComponent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
	/// <summary>
	/// Spawn parameters read by Unit.Init. Dispose resets every field to fixed values: Hp and MaxHp
	/// 1, Size 1, ids and Owner -1, voices "-1". These differ from the field initializers.
	/// </summary>
	public class UnitCreateInfo
	{
		public string ModelName;
		public string Name;
		public int Level;
		public int Star;
		public int Hp;
		public int MaxHp;
		public float Size;
		public Vector3 Pos;
		public Vector3 Dir;
		public string Title;
		public int TemplateId;
		public long Target;
		public long TeamId;
		public long Camp;
		public float Speed;
		public long Owner;
		public bool IsReady;
		public string SkillVoice = string.Empty;
		public string DeathVoice = string.Empty;
		public float HeightOffest;
		public int OffestPos;
		public float DisposeDelayTime;

		public void Dispose()
		{
			ModelName = string.Empty;
			Name = string.Empty;
			Level = 0;
			Star = 0;
			Hp = 1;
			MaxHp = 1;
			Size = 1;
			Pos = Vector3.zero;
			Dir = Vector3.zero;
			Title = string.Empty;
			TemplateId = -1;
			Target = -1;
			TeamId = -1;
			Camp = -1;
			Speed = 0;
			Owner = -1;
			IsReady = false;
			SkillVoice = "-1";
			DeathVoice = "-1";
			HeightOffest = 0f;
			OffestPos = 0;
			DisposeDelayTime = 0;
		}
	}

	public class Unit : Entity
	{
		public Action<long, Vector3, Vector3> OnMove = null;
		/// <summary>
		/// 单位名称
		/// </summary>
		string name__ = string.Empty;
		/// <summary>
		/// The setter also renames Body, so Body must already exist.
		/// </summary>
		public string UnitName
		{
			get { return name__; }
			set
			{
				name__ = value;
				Body.name = name__;
			}
		}
		/// <summary>
		/// 当前单位类型
		/// </summary>
		public E_UnitType UnitType { get; protected set; } = E_UnitType.Invalid;
		/// <summary>
		/// 当前单位的模型名称
		/// 用于缓存模型,避免重复加载创建
		/// 且已经过销毁检查
		/// </summary>
		public string ModelName { get; set; } = string.Empty;
		public int TemplateId;
		public bool CacheModel = false;
		public int Level { get; set; } = 1;
		public float Exp { get; set; }
		public int Star { get; set; } = 1;
		public string Title { get; set; } = string.Empty;
		public long TargetId { get; set; } = -1;
		/// <summary>
		/// Upper bound for the Hp clamp; int.MaxValue until Init sets a real value.
		/// </summary>
		public int MaxHp { get; set; } = int.MaxValue;
		private int hp__ = 1;
		/// <summary>
		/// Clamps to [0, MaxHp]: with MaxHp 100, 150 stores 100 and -5 stores 0. Crossing from
		/// alive to 0 stops movement, disables collision and plays the death voice and "Die";
		/// crossing from 0 to alive re-enables collision and plays "Reborn". Other changes just
		/// store the value.
		/// </summary>
		public int Hp
		{
			get { return hp__; }
			set
			{
				int clamped = Mathf.Min(Mathf.Max(0, value), MaxHp);
				if (hp__ > 0 && clamped <= 0)
				{
					IsMoving = false;
					ColliderEnabled = false;
					hp__ = 0;
					PlayDieVoice();
					Play("Die");
				}
				else if (hp__ <= 0 && clamped > 0)
				{
					ColliderEnabled = true;
					hp__ = clamped;
					Play("Reborn");
				}
				else
				{
					hp__ = clamped;
				}
			}
		}
		public bool Death { get { return hp__ <= 0; } }
		public long TeamId { get; set; } = -1;
		public long CampId { get; private set; } = -1;
		public E_GroupType Group { get; set; } = E_GroupType.Invalid;
		public bool IsEnemy { get { return Group == E_GroupType.Enemy; } }
		public bool IsProtect { get; set; }
		/// <summary>
		/// Maps each dummy type to a child transform found by its enum description; Ground is
		/// stored as null.
		/// </summary>
		Dictionary<E_DummyType, Transform> dict_dummy__ = new Dictionary<E_DummyType, Transform>();

		/// <summary>
		/// 单位实体
		/// </summary>
		public GameObject Body { get; set; }
		public Renderer[] ModelRenderer;

		public Vector3 Position { get { return Body.transform.position; } set { Body.transform.position = value; } }

		public Quaternion Rotation { get { return Body.transform.rotation; } set { Body.transform.rotation = value; } }

		public Vector3 Dir
		{
			get
			{
				return Body.transform.forward;
			}
		}

		public Vector3 Scale { get { return Body.transform.localScale; } set { Body.transform.localScale = value; } }
		/// <summary>
		/// 是否显示头顶血条
		/// </summary>
		public bool ShowHeadInfo { set { headInfo.Show = value; } }

		bool bModelShow__ = true;
		public bool Show
		{
			get { return bModelShow__; }
			set
			{
				if (IsDisposed)
					return;

				// While stealth is on, any assignment ends up false. ModelRenderer must be non-null
				// once the value changes; units without a head display (Trigger, Transfer,
				// AvatarPreview, a neutral FightActor) have none to show.
				if (bModelShow__ != value)
				{
					bModelShow__ = bStealthHide__ ? false : value;
					foreach (var ren in ModelRenderer)
						ren.enabled = bModelShow__;

					headInfo?.Show = bModelShow__;
				}
			}
		}

		protected EffectComponent effectComponent;
		protected BaseHeadInfoComponent headInfo;
		protected Rigidbody rigidbody;
		protected Collider collider;
		bool bStealthHide__ = false;
		/// <summary>
		/// Enabling stealth forces Show to false. Disabling it sets Show to true even if the unit
		/// was hidden before stealth began.
		/// </summary>
		public bool StealthHide
		{
			get { return bStealthHide__; }
			set
			{
				if (bStealthHide__ != value)
				{
					bStealthHide__ = value;
					Show = !bStealthHide__;
				}
			}
		}
		/// <summary>
		/// Write-only. Enabling also wakes the Rigidbody and disabling puts it to sleep; either
		/// component may be missing.
		/// </summary>
		public bool ColliderEnabled { set { if (collider != null) collider.enabled = value; if (rigidbody != null) if (value) rigidbody.WakeUp(); else rigidbody.Sleep(); } }

		protected Animator animator;
		protected bool IsReady { get; private set; }//是否处于备战状态
		/// <summary>
		/// 角色是否再运动
		/// </summary>
		public bool IsMoving = false;
		/// <summary>
		/// Animator parameter names from Init. Play ignores any trigger not in this set, so a
		/// controller without "Die" or "Run" simply plays nothing.
		/// </summary>
		HashSet<string> parameter = new HashSet<string>();
		/// <summary>
		/// Last trigger set, reset before the next one so at most one trigger stays pending.
		/// </summary>
		string lastTrigger__ = string.Empty;
		string skillVoice = string.Empty;
		string deathVoice = string.Empty;

		/// <summary>
		/// The bundle is unloaded from the playback completion callback.
		/// </summary>
		public void PlayDieVoice()
		{
			XXSoundManager.PlaySFX(deathVoice, false, 0f, () => { ResourcesComponent.Instance.UnloadBundle(deathVoice); });
		}

		public void PlaySkillVoice()
		{
			// PlaySFX skips the callback at SFX volume 0, which would leave the flag set.
			if (XXDataConvert.IsInvalid(skillVoice) || XXSoundManager.VolumeSFX <= 0)
				return;

			// The flag is static on XXSoundManager, so only one skill voice plays at a time across
			// all units. Other requests are dropped, not queued.
			if (XXSoundManager.PlayingSkillVoice == false)
			{
				XXSoundManager.PlayingSkillVoice = true;

				XXSoundManager.PlaySFX(skillVoice, false, 0f,
				() =>
				{
					XXSoundManager.PlayingSkillVoice = false;
					ResourcesComponent.Instance.UnloadBundle(skillVoice);
				});
			}
		}

		/// <summary>
		/// While above zero, Play leaves animator.speed unchanged.
		/// </summary>
		protected float fFrozenTime;
		/// <summary>
		/// 角色的默认速移速度(较少使用)
		/// </summary>
		public float Speed;

		protected E_MoveType state = E_MoveType.Stop;
		protected Vector3 nextPos = Vector3.zero;
		protected Vector3 nextDir = Vector3.zero;

		public float DisposeDelay; // 延迟销毁单位时间

		/// <summary>
		/// Body must be assigned first. animator and parameter must be filled before PlayIdle, or
		/// the idle trigger is skipped.
		/// </summary>
		public virtual void Init(UnitCreateInfo createInfo)
		{
			if (!Body.gameObject.activeSelf)
				Body.gameObject.SetActive(true);
			animator = Body.GetComponent<Animator>();
			if (animator != null)
			{
				animator.enabled = true;
				foreach (AnimatorControllerParameter param in animator.parameters)
					parameter.Add(param.name);
			}

			IsReady = createInfo.IsReady;
			PlayIdle();

			// Dispose clears the dictionary; Dictionary.Add throws on a key already present, so
			// init_dummy runs once per Init/Dispose cycle.
			init_dummy();
			effectComponent = AddComponent<EffectComponent>();
			rigidbody = Body.GetComponent<Rigidbody>();
			collider = Body.GetComponent<Collider>();


			// A Body that already carries XXUnitBind reuses that component, and its ID and OwnerId
			// are overwritten.
			XXUnitBind bind = Body.GetComponent<XXUnitBind>();
			if (bind == null)
			{
				bind = Body.AddComponent<XXUnitBind>();
			}
			bind.ID = Id;
			bind.OwnerId = createInfo.Owner;

			CacheModel = false;
			bStealthHide__ = false;
			ColliderEnabled = true;
			IsProtect = false;
			// MaxHp must come before Hp, or the clamp uses the previous MaxHp. If createInfo.Hp is
			// 0, the Die path runs here, with this unit's death voice.
			deathVoice = createInfo.DeathVoice;
			MaxHp = createInfo.MaxHp;
			Hp = createInfo.Hp;
			UnitName = createInfo.Name;

			Level = createInfo.Level;
			Star = createInfo.Star;
			ModelName = createInfo.ModelName;
			Body.name = UnitName;
			TargetId = createInfo.Target;
			TeamId = createInfo.TeamId;
			CampId = createInfo.Camp;
			Speed = createInfo.Speed;
			Title = createInfo.Title;
			TemplateId = createInfo.TemplateId;
			skillVoice = createInfo.SkillVoice;
			// Uniform scale: Size 1.5 gives (1.5, 1.5, 1.5).
			Body.transform.localScale = Vector3.one * createInfo.Size;
			Position = XXCommonFunction.GetPos(createInfo.Pos);
			Body.transform.LookAt(Position + createInfo.Dir);
			DisposeDelay = createInfo.DisposeDelayTime; //防止未赋值

			// Includes inactive children. Show and SetAmbientColor iterate this array, so it must
			// be set before either runs.
			ModelRenderer = Body.GetComponentsInChildren<Renderer>(true);
			SetAmbientColor(XXHotfixInfo.Instance.AmbientColor);
		}

		/// <summary>
		/// Initializes from explicit values without a UnitCreateInfo. It leaves collision off, sets
		/// Hp and MaxHp to 1 and clears ids. It does not look up the Rigidbody or Collider or add
		/// XXUnitBind.
		/// </summary>
		public virtual void Init(string model, string name, int level, int star, int templateId, Vector3 pos, Vector3 dir, bool isReady,bool shadow)
		{
			if (!Body.gameObject.activeSelf)
				Body.gameObject.SetActive(true);

			Show = true;

			animator = Body.GetComponent<Animator>();
			if (animator != null)
			{
				animator.enabled = true;
				foreach (AnimatorControllerParameter param in animator.parameters)
					parameter.Add(param.name);
			}

			IsReady = isReady;
			PlayIdle();

			init_dummy();
			effectComponent = AddComponent<EffectComponent>();
			CacheModel = false;
			bStealthHide__ = false;
			ColliderEnabled = false;
			Show = true;
			IsProtect = false;
			MaxHp = 1;
			Hp = 1;
			UnitName = name;
			Level = level;
			Star = star;
			ModelName = model;
			Body.name = UnitName;
			TargetId = -1;
			TeamId = -1;
			CampId = -1;
			Speed = 0;
			TemplateId = templateId;
			Body.transform.localScale = Vector3.one;
			Position = pos;
			Body.transform.LookAt(Position + dir);
			ModelRenderer = Body.GetComponentsInChildren<Renderer>(true);
			SetAmbientColor(XXHotfixInfo.Instance.AmbientColor);
		}

		/// <summary>
		/// 创建影子
		/// </summary>
		protected void CreateShadow()
		{
			if (Body == null)
				return;
			GameObject shadow = GameObject.Instantiate(CacheComponent.Instance.GoShadow);
			shadow.transform.SetParent(Body.transform);
			shadow.transform.localPosition = Vector3.zero;
			shadow.transform.localScale = Vector3.one;
			shadow.transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Sets _AmbientColor on every material of every renderer gathered in ModelRenderer.
		/// </summary>
		void SetAmbientColor(Color color)
		{
			foreach (var ren in ModelRenderer)
			{
				foreach (var mat in ren.materials)
				{
					mat.SetColor("_AmbientColor", color);
				}
			}
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// Updates the head display's level when one exists; StarUp has no display update.
		/// </summary>
		public void LevelUp(int newLevel)
		{
			Level = newLevel;
			headInfo?.UpdateLevel(newLevel);
		}

		public void StarUp(int newStar)
		{
			Star = newStar;
		}

		/// <summary>
		/// 单位是否变为可攻击状态
		/// </summary>
		/// <param name="tag"></param>
		public virtual void SetFightTag(bool tag)
		{
			ColliderEnabled = !tag;
		}

		/// <summary>
		/// 设置保护状态
		/// </summary>
		/// <param name="protectTime"></param>
		public void SetProtectTag(float protectTime)
		{
			if (protectTime <= 0)
			{
				IsProtect = false;
				return;
			}

			IsProtect = true;
		}
		/// <summary>
		/// 更新生命值
		/// </summary>
		/// <param name="newShrun"></param>
		/// <param name="buffer"></param>
		public void UpdateShrun(int newShrun, bool buffer = true)
		{
			Hp = MaxHp - newShrun;
			headInfo?.UpdateHp(Hp);
		}

		public void UpdateHp(int hp)
		{
			Hp = hp;
			headInfo?.UpdateHp(hp);
		}

		/// <summary>
		/// Shows feedback after delayTime through XXTimer. A dodge shows the miss tag, type -1
		/// shows nothing, and any other type shows damage numbers.
		/// </summary>
		public void UpdateDamage(int type, int damage, bool crit, bool dodge, float delayTime)
		{
			XXTimer.CreateTimer(() =>
			{
				if (dodge)
					headInfo?.AddBuffTag("ArtFont,ui_zy_miss");
				else if (type != -1)
					headInfo?.AddDamage(type, damage, crit);
			}, delayTime);
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="triggerName"></param>
		/// <param name="animSpeed"></param>
		public void Play(string triggerName, float animSpeed = 1)
		{
			if (animator != null)
			{
				if (parameter.Contains(triggerName))
				{
					if (fFrozenTime <= 0)
						animator.speed = animSpeed;

					if (lastTrigger__ != string.Empty)
						animator.ResetTrigger(lastTrigger__);

					animator.SetTrigger(triggerName);

					lastTrigger__ = triggerName;
				}
			}
		}

		/// <summary>
		/// Chooses "Ready" or "Stand" from the IsReady flag set at Init.
		/// </summary>
		public void PlayIdle()
		{
			Play(IsReady ? "Ready" : "Stand");
		}

		/// <summary>
		/// The sound is requested before the effect name is checked, so audio still plays when the
		/// effect name is invalid.
		/// </summary>
		public async void PlayEffect(string effectAudio, string effectName, float effectTime, float delayTime, int effectDummy, float scalezoom, float shake)
		{
			XXSoundManager.PlaySFX(effectAudio, false, delayTime, () => { ResourcesComponent.Instance.UnloadBundle(effectAudio); });
			if (XXDataConvert.IsInvalid(effectName))
				return;

			await EffectFactory.Create(this, effectName, effectTime, delayTime, GetDummyNode((E_DummyType)effectDummy), scalezoom, shake);
		}

		public async void PlayEffect(Vector3 position, Vector3 rotation, string effectAudio, string effectName, float effectTime, float delayTime, float scalezoom, float shake)
		{
			XXSoundManager.PlaySFX(effectAudio, false, delayTime, () => { ResourcesComponent.Instance.UnloadBundle(effectAudio); });
			if (XXDataConvert.IsInvalid(effectName))
				return;
			await EffectFactory.Create(position, rotation, effectName, effectTime, delayTime, scalezoom, shake);
		}


		public async void PlayFlightEffect(Vector3 targetPos, string effectAudio, E_DummyType dunmmy, string effectName, float effectTime, float delaytime, float scalezoom, float shake)
		{
			XXSoundManager.PlaySFX(effectAudio, false, delaytime, () => { ResourcesComponent.Instance.UnloadBundle(effectAudio); });
			if (XXDataConvert.IsInvalid(effectName))
				return;

			await EffectFactory.Create(this, targetPos, (int)dunmmy, effectName, effectTime, delaytime, scalezoom, shake);
		}

		/// <summary>
		/// Snaps Position to pos at the current height and faces dir. Stores Speed, keeps only the
		/// horizontal part of dir for nextDir, then either stops (Stop state or dead) or starts the
		/// run animation.
		/// </summary>
		public void Move(Vector3 pos, Vector3 dir, float speed, int state)
		{
			pos.y = Position.y;
			this.state = (E_MoveType)state;
			Body.transform.LookAt(Position + dir);
			Position = pos;
			nextPos = pos;

			Speed = speed;

			dir.y = 0;//角色的方向只动水平方向，y轴不动
			nextDir = dir.normalized;
			if (state == (int)E_MoveType.Stop || Death)
			{
				Stop();
				return;
			}

			// Example: Speed 5 plays Run at normal rate, Speed 10 at double.
			Play("Run", Speed / 5f);//传输进来的角色速度不再是移动速度了，而是动画的动作的

			IsMoving = true;
		}

		/// <summary>
		/// 每次服务端的预计算的 下一个坐标点变化的移动
		/// </summary>
		/// <param name="pos"></param>
		public void Move(Vector3 pos)
		{
			// Unlike the other overload, this does not move the body: it only turns toward pos and
			// sets nextPos and nextDir. The run animation reuses the Speed stored earlier.
			pos.y = Position.y;
			this.state = E_MoveType.Change;

			Body.transform.LookAt(pos);
			nextPos = pos;
			nextDir = (nextPos - Position).normalized;
			if (Death)
			{
				this.IsMoving = false;
				return;
			}
			Play("Run", Speed / 5f);//传输进来的角色速度不再是移动速度了，而是动画的动作的

			IsMoving = true;
		}

		/// <summary>
		/// Drops the vertical part so the unit turns only around the y axis.
		/// </summary>
		public void LookAt(Vector3 dir)
		{
			dir.y = 0;
			nextDir = dir.normalized;

			Body.transform.LookAt(Position + nextDir);
		}

		/// <summary>
		/// Returns to the idle trigger and clears IsMoving; subclasses may override.
		/// </summary>
		public virtual void Stop()
		{
			PlayIdle();

			IsMoving = false;
		}


		void init_dummy()
		{
			dict_dummy__.Add(E_DummyType.Ground, null);
			foreach (E_DummyType t in Enum.GetValues(typeof(E_DummyType)))
			{
				if (t != E_DummyType.Ground)
					dict_dummy__.Add(t, XXCommonFunction.FindTransform(Body.transform, EnumDescribe<E_DummyType>.GetEnumDesc(t)));
			}
		}

		/// <summary>
		/// Returns Body.transform when the type is missing or its node is null, so Ground and any
		/// node not found resolve to the body root.
		/// </summary>
		public Transform GetDummyNode(E_DummyType dummyType)
		{
			Transform node = null;
			dict_dummy__.TryGetValue(dummyType, out node);
			return node != null ? node : Body.transform;
		}

		/// <summary>
		/// Runs base teardown first, then resets fields to their defaults.
		/// </summary>
		public override void Dispose()
		{
			if (IsDisposed)
				return;
			base.Dispose();

			if (animator != null)
			{
				animator.enabled = false;
				animator = null;
			}
			dict_dummy__.Clear();
			ModelRenderer = null;
			parameter.Clear();
			lastTrigger__ = string.Empty;
			IsReady = false;
			IsMoving = false;
			MaxHp = 1;
			// Assigned to the field rather than Hp, so no Die or Reborn animation or voice plays
			// during teardown.
			hp__ = 1;
			UnitType = E_UnitType.Invalid;
			name__ = string.Empty;
			Level = 1;
			Exp = 0f;
			Star = 1;
			Title = string.Empty;
			TargetId = -1;
			TemplateId = -1;
			TeamId = -1;
			CampId = -1;
			Group = E_GroupType.Invalid;
			IsProtect = false;
			DisposeDelay = 0; // 延迟销毁单位时间


			if (Body != null)
			{
				#region 缓存模型

				// With caching on and CacheModel set, Body goes to CacheComponent under ModelName.
				// The method returns early, so the bundle is not unloaded.
				if (Define.IsCacheModel && CacheModel)
				{
					CacheComponent.Instance.AddModel(ModelName, Body);
					ModelName = string.Empty;
					Body = null;
					return;
				}
				else
				{
					GameObject.Destroy(Body);
					Body = null;
				}
				#endregion
			}
			// Reached only when Body was destroyed or already null; unloads the model's bundle
			// before clearing the name.
			if (!XXDataConvert.IsInvalid(ModelName))
			{
				ResourcesComponent.Instance.UnloadBundle(ModelName);
			}
			ModelName = string.Empty;
		}
	}

	/// <summary>
	/// ET object systems that forward the framework's Awake and per-frame Update calls to
	/// UnitComponent.
	/// </summary>
	[ObjectSystem]
	public class UnitComponentAwakeSystem : AwakeSystem<UnitComponent>
	{
		public override void Awake(UnitComponent self)
		{
			self.Awake();
		}
	}

	[ObjectSystem]
	public class UnitComponentUpdateSystem : UpdateSystem<UnitComponent>
	{
		public override void Update(UnitComponent self)
		{
			self.Update();
		}
	}
}
