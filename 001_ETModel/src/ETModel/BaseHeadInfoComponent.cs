/*
 * Holds the head-top UI for one unit and the buff records shown on it. Init loads a prefab from
 * the bundle named by strABName and instantiates it under the UI root. It then sets the prefab's
 * canvas camera and sorting order and attaches a follower aimed at the unit's head dummy node. The
 * virtual Add, Update and Set methods are empty here, so a head shows nothing beyond the prefab
 * unless a derived class overrides them. Dispose destroys the instance and unloads the same
 * bundle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// buff信息
    /// </summary>
    public class BuffInfo
    {
        public int BuffId;
        public string BuffIcon;  // buff图标
        public int BuffTime;   //buff剩余时间
        public string BuffFlag; //是否显示红绿光效
        public List<int> BuffEffect; // buff配置的特效
        public bool IsNew;  //是否是新增buff
        public float BuffDelay; //buff延时

        public BuffInfo(int id, int time, string icon, string flag, float delay, List<int> listEffect)
        {
            BuffId = id;
            BuffIcon = icon;
            BuffTime = time;
            BuffFlag = flag;
            BuffEffect = listEffect;
            BuffDelay = delay;
            // Both construction and Update mark the buff as new, so a refresh of its time is
            // treated the same as a fresh addition.
            IsNew = true;
        }

        public void Update(int time)
        {
            BuffTime = time;
            IsNew = true;
        }
    }

    /// <summary>
    /// 头部信息
    /// </summary>
    public class BaseHeadInfoComponent : Component
    {
        protected GameObject goRoot;
        protected Transform tsContent;
        protected ReferenceCollector collerctor;
        /// <summary>
        /// Starts empty. Init uses it as both bundle name and asset name, and Dispose unloads by
        /// it, so it needs its value before Init and must keep it until Dispose for load and unload
        /// to match.
        /// </summary>
        protected string strABName = string.Empty;

        /// <summary>
        /// Reads and writes the active flag of the instantiated root, so it can be used only after
        /// Init has created goRoot.
        /// </summary>
        public bool Show
        {
            get
            {
                return goRoot.activeSelf;
            }
            set
            {
                goRoot.SetActive(value);
            }
        }

        public Unit TargetUnit
        {
            get;
            set;
        }

        public virtual void Init(Unit unit,int depth,Camera main,float heightOffset)
        {
            this.TargetUnit = unit;

            ResourcesComponent.Instance.LoadBundle(strABName);
            GameObject prefab = (GameObject)ResourcesComponent.Instance.GetAsset(strABName, strABName);

            // Rotation and scale are reset after parenting so the head starts aligned with the UI
            // root, and the instance is named after the unit.
            goRoot = UnityEngine.Object.Instantiate(prefab, CacheComponent.Instance.UIRoot);
            goRoot.name = string.Format("Head_{0}", TargetUnit.UnitName);
            goRoot.transform.localRotation = Quaternion.identity;
            goRoot.transform.localScale = Vector3.one;
            tsContent = goRoot.transform.Find("Content");
            collerctor = tsContent.GetComponent<ReferenceCollector>();
            var canvas = goRoot.GetComponent<Canvas>();
            canvas.worldCamera = CacheComponent.Instance.UICamera;
            // The sorting order taken from depth decides which head canvases draw above others.
            canvas.sortingOrder = depth;

            XXFollowTarget followTarget = tsContent.gameObject.AddComponent<XXFollowTarget>();
            followTarget.Target = TargetUnit.GetDummyNode(E_DummyType.Head);
            followTarget.UICamera = CacheComponent.Instance.UICamera;
            followTarget.MainCamera = main;
            followTarget.Height=heightOffset;
        }

        public virtual void AddDamage(int type, int damage,bool crit)
        {
        }

        public virtual void AddBuffTag(string icon)
        {
        }

        public virtual void UpdateLevel(int level)
        {
        }

        public virtual void UpdateHp(int hp)
        {
        }

        public virtual void UpdateTp(int tp)
        { 
        }

        public virtual void UpdateShield(int shield)
        { 
        }

        public virtual void UpdateBuffs(Dictionary<int,BuffInfo> buffDic)
        { 
        }

        public virtual void SetTalk(string content)
        { 
        }

        public virtual void SetTag(E_HeadTagType type= E_HeadTagType.Invalid)
        {
        }

        public virtual void ShowHint(int count)
        { 
        }

        public virtual void SetNameColor(Color color)
        { 
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            base.Dispose();

            // This runs only on the first Dispose, and the instance is destroyed before its bundle
            // is unloaded.
            UnityEngine.Object.Destroy(goRoot);
            ResourcesComponent.Instance.UnloadBundle(strABName);
        }
    }
}
