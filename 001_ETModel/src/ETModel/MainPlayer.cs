/*
 * The locally controlled unit: Awake publishes it as the static Instance, and joystick events or
 * queued pathfinding waypoints set it moving. Movement is applied through rigidbody velocity in
 * FixedUpdate, which also turns the body, slides along air walls and derives the Msg* position,
 * direction, speed and state from the actual displacement. ActionSendMove is raised when those
 * values change noticeably. Contacts reported by XXControllerHit are sorted by layer into fight,
 * trigger or wall-slide handling. A move delay counted down in Update can hold movement off, and
 * Dispose removes the joystick handlers, clears callbacks and resets Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// These systems forward the framework's Awake, Update and FixedUpdate calls to the matching
    /// MainPlayer methods.
    /// </summary>
    [ObjectSystemAttribute]
    public class MainPlayerAwakeSystem : AwakeSystem<MainPlayer>
    {
        public override void Awake(MainPlayer self)
        {
            self.Awake();
        }
    }
    [ObjectSystemAttribute]
    public class MainPlayerUpdateSystem : UpdateSystem<MainPlayer>
    {
        public override void Update(MainPlayer self)
        {
            self.Update();
        }
    }
    [ObjectSystemAttribute]
    public class MainPlayerFixedUpdateSystem : FixedUpdateSystem<MainPlayer>
    {
        public override void FixedUpdate(MainPlayer self)
        {
            self.FixedUpdate();
        }
    }
    public sealed class MainPlayer : Unit
    {
        /// <summary>
        /// Base move speed; Init resets MoveSpeed to it and speed-up skills add multiples of it.
        /// </summary>
        const float SPEED = 5f;

        /// <summary>
        /// Position at the end of the last moving physics step, used to measure displacement.
        /// </summary>
        public Vector3 MsgPos { get; private set; } = Vector3.zero;
        public Vector3 MsgDir { get; private set; } = Vector3.zero;
        public Vector3 MsgLookAt { get; private set; } = Vector3.zero;

        /// <summary>
        /// Goes to Start on the first moving physics step, to Change on each later one, and back to
        /// Stop in stop_move.
        /// </summary>
        private E_MoveType msgState__ = E_MoveType.Stop;
        /// <summary>
        /// 用以控制移动事件
        /// </summary>
        private bool bMoveEnable__ = false;
        public bool MoveEnable
        {
            get { return bMoveEnable__; }
            set
            {
                // While a move delay is counting down, every assignment is ignored, true or false.
                if(enableMoveDelayTimer > 0f)
                {
                    return;
                }
                bMoveEnable__ = value;
                // Disabling mid-move ends the move, which also sends a final move message.
                if (!value && IsMoving)
                {
                    Move_End();
                }
            }
        }
        /// <summary>
        /// 当前速度
        /// </summary>
        public float MoveSpeed = SPEED;
        /// <summary>
        /// 速度
        /// </summary>
        public float MsgSpeed { get; private set; } = 0;
        public int MsgState { get { return (int)msgState__; } }
        /// <summary>
        /// 改变方向时间，防止范围过大
        /// </summary>
        const float MAX_TIME = 0.1f;
        private float fMoveChangeTime__ = 0f;
        /// <summary>
        /// Set in Awake and cleared in Dispose.
        /// </summary>
        public static MainPlayer Instance { get; set; }

        private FindPathComponent findPath;

        public void Awake()
        {
            Instance = this;
        }
        /// <summary>
        /// Seconds into the current 0.05 s turn; a start value above 0.05 means no turn is in
        /// progress.
        /// </summary>
        private float rotateTime__ = 0.5f;
        /// <summary>
        /// 是否在滑墙
        /// </summary>
        private bool bSliding__ = false;
        /// <summary>
        /// Number of air walls currently touching, so sliding ends only after the last one leaves.
        /// </summary>
        private int collisonNum__ = 0;

        /// <summary>
        /// Seconds left before movement is re-enabled; 0 or less means no delay.
        /// </summary>
        private float enableMoveDelayTimer = 0f;
        /// <summary>
        /// 创建完成回掉
        /// </summary>
        public static System.Action ActionCreateEnd = null;
        public override void Init(UnitCreateInfo createInfo)
        {
            base.Init(createInfo);
            this.UnitType = E_UnitType.MainPlayer;
            this.Group = E_GroupType.Friend;
            XXCommonFunction.SetLayer(this.Body.transform, LayerMask.NameToLayer("Player"));
            XXControllerHit controllerHit = this.Body.AddComponent<XXControllerHit>();
            // Body contacts reach this unit only through these callbacks.
            controllerHit.ActionTriggerEnter = onTrigger;
            controllerHit.ActionCollision = this.onCollision;
            controllerHit.ActionCollisionExit = this.onCollisionExit;

            headInfo = this.AddComponent<MainHeadInfoComponent>();
            headInfo.Init(this, -1000, Camera.main,0f);
            headInfo.SetNameColor(new Color(0.537f,0.906f,1f));

            findPath = AddComponent<FindPathComponent>();
            CreateShadow();
            // Joystick events drive movement; Dispose removes these handlers.
            Joystick.Instance.OnMove += this.joy_move;
            Joystick.Instance.OnMoveEnd += this.Move_End;
            // The timer is cleared first, because the setter on the next line is ignored while it
            // runs.
            enableMoveDelayTimer = 0f;
            MoveEnable = false;
            this.MoveSpeed = SPEED;
            this.Show = true;
            // Raised last, once the unit is fully set up.
            ActionCreateEnd?.Invoke();
        }

        public System.Action<long> ActionTrigger;
        public System.Action<long> ActionFight;
        public System.Action<long> ActionTriggerNpc;
        /// <summary>
        /// Trigger contacts on the Player or Monster layer may start a fight, and those on the
        /// Trigger layer may raise ActionTrigger. A dead player ignores all contacts.
        /// </summary>
        void onTrigger(GameObject other)
        {
            if (this.Death)
            {
                return;
            }
            if(other.layer == LayerMask.NameToLayer("Player") || other.layer == LayerMask.NameToLayer("Monster"))
            {
                fight(other);
            }
            else if(other.layer == LayerMask.NameToLayer("Trigger"))
            {
                trigger(other);
            }
        }
        void onCollision(Collision col)
        {
            if (this.Death)
            {
                return;
            }
            GameObject other = col.gameObject;
            if (other.layer == LayerMask.NameToLayer("Player") || other.layer == LayerMask.NameToLayer("Monster"))
            {
                fight(other);
            }
            else if (other.layer == LayerMask.NameToLayer("Trigger"))
            {
                trigger(other);
            }
            else if (other.layer == LayerMask.NameToLayer("AirWall"))//撞墙了
            {
                // Touching an air wall turns on sliding. It keeps the first contact's normal and
                // that normal turned 90 degrees about Y, which runs along the wall.
                bSliding__ = true;
                collisonDir__ = col.contacts[0].normal;
                collisonSide__ = Quaternion.Euler(0, 90, 0) * collisonDir__;
                collisonNum__++;

            }
        }
        void onCollisionExit(Collision col)
        {
            GameObject other = col.gameObject;
            if (other.layer == LayerMask.NameToLayer("AirWall"))//撞墙了
            {
                // Clamped at zero so extra exits cannot leave the count negative.
                if((collisonNum__ -= 1) <= 0)
                {
                    collisonNum__ = 0;
                    bSliding__ = false;
                }
            }
        }
        /// <summary>
        /// ActionFight fires only for a live, unprotected enemy unit, only while this player is
        /// unprotected, and only when neither side has a target (TargetId -1).
        /// </summary>
        void fight(GameObject other)
        {
            XXUnitBind bind = other.GetComponent<XXUnitBind>();
            if (bind == null)
            {
                return;
            }
            Unit u = UnitComponent.Instance.GetUnit(bind.ID);
            if (u == null || u.Death || u.IsProtect)
            {
                return;
            }
            if(this.IsProtect)
            {
                return;
            }
            if (u.IsEnemy == false)
            {
                return;
            }
            if (u.TargetId != -1 || this.TargetId != -1)
            {
                return;
            }
            ActionFight?.Invoke(bind.ID);
        }
        /// <summary>
        /// Objects owned by this player, and ids with no unit, are ignored.
        /// </summary>
        void trigger(GameObject other)
        {
            XXUnitBind bind = other.GetComponent<XXUnitBind>();
            if (bind == null)
            {
                return;
            }
            if (bind.OwnerId == this.Id)
            {
                return;
            }
            Unit u = UnitComponent.Instance.GetUnit(bind.ID);
            if (u == null)
            {
                return;
            }
            ActionTrigger?.Invoke(bind.ID);
        }
        /// <summary>
        /// Same checks as trigger, but raises ActionTriggerNpc.
        /// </summary>
        void npcTrigger(GameObject other)
        {
            XXUnitBind bind = other.GetComponent<XXUnitBind>();
            if(bind == null)
            {
                return;
            }
            if (bind.OwnerId == this.Id)
            {
                return;
            }
            Unit u = UnitComponent.Instance.GetUnit(bind.ID);
            if(u == null)
            {
                return;
            }
            ActionTriggerNpc?.Invoke(bind.ID);
        }
        /// <summary>
        /// Entering a fight clears the wall-slide state.
        /// </summary>
        public override void SetFightTag(bool tag)
        {
            base.SetFightTag(tag);
            if(tag)
            {
                collisonNum__ = 0;
                bSliding__ = false;
            }
        }
        /// <summary>
        /// Only counts down the move delay. After EnableMoveDelay(0.5), movement turns back on in
        /// the first frame that brings the timer to 0 or below.
        /// </summary>
        public override void Update()
        {
            if (enableMoveDelayTimer <= 0f)
            {
                return;
            }
            enableMoveDelayTimer -= Time.unscaledDeltaTime;
            if(enableMoveDelayTimer <= 0f)
            {
                MoveEnable = true;
            }
        }
        public void FixedUpdate()
        {
            if (IsMoving)
            {
                // Velocity is zeroed without ending the move, so IsMoving stays set.
                if (this.Death || !MoveEnable)
                {
                    this.rigidbody.velocity = Vector3.zero;
                    return;
                }
                // For path moves, each waypoint counts as reached within fTargetRadius. The next
                // one is then taken, or the move ends when the queue is empty.
                if(!bJoyMove && Vector3.Distance(Position, findPathTarget) <= fTargetRadius)
                {
                    if (queuePath.Count == 0)
                    {
                        Move_End();
                        return;
                    }
                    else
                    {
                        auto_move();
                    }
                }
                // The turn blends from the old to the new rotation over 0.05 s; with 0.02 s steps
                // the blend factor goes 0.4, 0.8, then 1.
                rotateTime__ += Time.fixedUnscaledDeltaTime;
                if (rotateTime__ > 0.05f)
                {
                    rotateTime__ = 0.05f;
                }
                rigidbody.MoveRotation(Quaternion.Lerp(prevRotation__, rotation__, rotateTime__ / 0.05f));
                if(!bSliding__)
                {
                    this.rigidbody.velocity = this.Dir.normalized * MoveSpeed;
                }
                else
                {
                    // Heading into the wall keeps only the part of Dir along the wall: at 45
                    // degrees into it, speed along the wall is about 0.71 times MoveSpeed. Heading
                    // away from the wall uses full velocity.
                    if(Vector3.Dot(this.Dir,collisonDir__) < 0)
                    {
                        collisonTemp__ = collisonSide__.normalized;
                        this.rigidbody.velocity = Vector3.Dot(collisonTemp__, this.Dir.normalized) * collisonTemp__ * MoveSpeed;
                    }
                    else
                    {
                        this.rigidbody.velocity = this.Dir.normalized * MoveSpeed;
                    }
                }
                this.fMoveChangeTime__ -= Time.fixedUnscaledDeltaTime;
                if (this.fMoveChangeTime__ < 0)
                {
                    fMoveChangeTime__ = 0f;
                }
                // Displacement is measured from the previous step's MsgPos, so the reported speed
                // reflects where the body actually went after collisions.
                Vector3 movePos = this.MsgPos;
                this.MsgPos = this.Position;
                Vector3 disPos = this.MsgPos - movePos;
                bool isChange = false;
                if (this.msgState__ == E_MoveType.Stop)
                {
                    msgState__ = E_MoveType.Start;
                    isChange = true;
                    Play("Run");
                    fMoveChangeTime__ = 0f;
                }
                else
                {
                    this.msgState__ = E_MoveType.Change;
                }
                this.MsgLookAt = this.Dir;
                float speed = this.MsgSpeed;
                Vector3 dir = this.MsgDir;
                // For example, 0.1 units in a 0.02 s step gives 5, then capped at MoveSpeed.
                this.MsgSpeed = disPos.magnitude / Time.fixedUnscaledDeltaTime;
                if (MsgSpeed > MoveSpeed)
                {
                    MsgSpeed = MoveSpeed;
                }
                // Below 0.1 units per second the displacement is too small to give a direction, so
                // facing is reported instead.
                if (this.MsgSpeed < MAX_TIME)
                {
                    this.MsgDir = this.MsgLookAt;
                }
                else
                {
                    this.MsgDir = disPos.normalized;
                }
                // A message goes out on the first moving step, when speed changes by 0.03 or more,
                // or when direction turns by more than 0.01 degrees.
                if (Math.Abs(speed - this.MsgSpeed) >= 0.03f)
                {
                    isChange = true;
                }
                if (Vector3.Angle(dir, this.MsgDir) > 0.01f)
                {
                    isChange = true;
                }
                if (isChange)
                {
                    this.ActionSendMove?.Invoke();
                    this.fMoveChangeTime__ = MAX_TIME;
                }
                if (OnMove != null)//客户端移动位置
                {
                    OnMove(this.Id, this.Position, this.Dir);
                }
            }
            else
            {
                rigidbody.velocity = Vector3.zero;
            }
        }
        /// <summary>
        /// 是否正在使用摇杆移动
        /// </summary>
        private bool bJoyMove = false;
        /// <summary>
        /// Joystick input clears any path and starts a 0.05 s turn toward the stick angle; it is
        /// ignored while moving is disabled or the player is dead.
        /// </summary>
        private void joy_move(float rotationY)
        {
            if(MoveEnable == false)
            {
                return;
            }
            if (Death)
            {
                return;
            }
            bJoyMove = true;
            queuePath.Clear();
            rotateTime__ = 0.0f;
            prevRotation__ = Rotation;
            // Angles snap to multiples of 5 degrees: 37 becomes 35 and 38 becomes 40.
            newRotation.y = change(rotationY);
            rotation__ = Quaternion.Euler(newRotation);
            IsMoving = true;
        }
        Vector3 newRotation = Vector3.zero;
        Quaternion prevRotation__ = Quaternion.identity;
        Quaternion rotation__ = Quaternion.identity;
        int change(float y) { return UnityEngine.Mathf.RoundToInt(y / 5) * 5; }
        /// <summary>
        /// Resets the reported values to a stopped state, so the next moving step reports Start.
        /// </summary>
        void stop_move()
        {
            PlayIdle();
            this.MsgDir = this.Dir;
            this.MsgLookAt = this.MsgDir;
            this.MsgSpeed = 0;
            this.MsgPos = this.Position;
            this.msgState__ = E_MoveType.Stop;
            this.fMoveChangeTime__ = 0;
            IsMoving = false;
        }
        public void EnableMoveDelay(float delay)
        {
            // MoveEnable is cleared before the timer is set, since the setter ignores changes
            // while the timer runs.
            MoveEnable = false;
            enableMoveDelayTimer = delay;
        }
        /// <summary>
        /// Ends joystick and path moves alike, and sends a final message carrying the Stop state.
        /// </summary>
        public void Move_End()
        {
            this.IsMoving = false;
            bJoyMove = false;
            queuePath.Clear();
            stop_move();
            this.ActionSendMove?.Invoke();
        }

        /// <summary>
        /// Boosts stack: each call adds to the current MoveSpeed until Init resets it.
        /// </summary>
        public void UseSpeedUpSkill(int speed)
        {
            MoveSpeed += (SPEED * speed * GlobalConfig.Correction);
        }
        /// <summary>
        /// Waypoints from FindPathComponent, converted to 3D one at a time as each is reached.
        /// </summary>
        private Queue<Vector2> queuePath = new Queue<Vector2>();
        private Vector3 findPathTarget = Vector3.zero;
        private float fTargetRadius = 0f;
        public void SetChestTag(float d)
        {

        }
        public void InitPath(string mapWay)
        {
            // Invalid path data is ignored, leaving the earlier setup in place.
            if (XXDataConvert.IsInvalid(mapWay))
            {
                return;
            }
            findPath.SetInfo(mapWay);
        }
        /// <summary>
        /// Ignored while the joystick is moving. Otherwise it replaces any current path and heads
        /// for the first waypoint, with npcRadius as the reach distance for every waypoint.
        /// </summary>
        public void FindPath(Vector3 endPos,float npcRadius)
        {
            if(bJoyMove)
            {
                return;
            }

            fTargetRadius = npcRadius;

            queuePath = findPath.FindPath(Position, endPos);
            auto_move();
        }
        /// <summary>
        /// Takes the next waypoint and starts a 0.05 s turn to face it.
        /// </summary>
        void auto_move()
        {
            if (queuePath.Count == 0)
            {
                return;
            }
            findPathTarget = XXDataConvert.ToVector3(queuePath.Dequeue());
            rotateTime__ = 0.0f;
            prevRotation__ = Rotation;
            // The vector points from target to player, and measuring it from back flips it, giving
            // the yaw that faces the target. A target straight ahead on +z gives a back-pointing
            // vector, angle 0, returned as 360.
            newRotation.y = SignedAngleBetween(Vector3.back,new Vector3(Position.x,0f,Position.z) - findPathTarget,Vector3.up);
            rotation__ = Quaternion.Euler(newRotation);
            IsMoving = true;
        }
        /// <summary>
        /// Returns the angle from a to b, signed by which side of n it lies on and mapped to (0,
        /// 360]: -90 becomes 270 and 0 becomes 360.
        /// </summary>
        float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
        {
            var angle = Vector3.Angle(a, b);
            var sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
            float signed_angle = angle * sign;
            return signed_angle <= 0 ? 360 + signed_angle : signed_angle;
        }

        /// <summary>
        /// 撞墙检测方向
        /// </summary>
        private Vector3 collisonSide__ = Vector3.zero;
        private Vector3 collisonDir__ = Vector3.zero;
        private Vector3 collisonTemp__ = Vector3.zero;
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            // The main camera's parent is taken off its own parent before the base teardown.
            if (Camera.main != null && Camera.main.transform.parent != null)
            {
                Camera.main.transform.parent.parent = null;
            }
            base.Dispose();
            findPath = null;
            fTargetRadius = 0;
            ActionCreateEnd = null;
            ActionTrigger = null;
            ActionTriggerNpc = null;
            ActionFight = null;
            ActionSendMove = null;
            bSliding__ = false;
            collisonNum__ = 0;
            OnMove = null;
            // Removes the handlers added in Init.
            Joystick.Instance.OnMove -= this.joy_move;
            Joystick.Instance.OnMoveEnd -= this.Move_End;
            Instance = null;
        }

        public System.Action ActionSendMove = null;
    }
}
