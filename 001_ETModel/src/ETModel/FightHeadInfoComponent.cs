/*
 * FightHeadInfoComponent drives the combat overlay above a FightActor: HP and shield bars, a row
 * of buff icons, transient buff tags and floating numbers for each damage type. Init binds hidden
 * template objects from the collector. Each popup or icon is a clone of a template, kept in a
 * per-kind list that acts as a pool: the first inactive clone is reused, and a new one is made
 * only when every clone is in use. UpdateHp, UpdateShield, UpdateBuffs and AddDamage ignore calls
 * after disposal. Dispose destroys every clone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ETModel
{
    public class FightHeadInfoComponent : BaseHeadInfoComponent
    {
        #region DamageItem+ImageItem

        /// <summary>
        /// 伤害飘字项
        /// </summary>
        private class DamageItem
        {
            private GameObject goRoot;
            private Text textNumber;
            private xxAutoHide autoHide;
            private Animator animator;
            private Vector3 vInitPos = Vector3.zero;

            /// <summary>
            /// The clone is placed under the template's own parent, so all popups of one kind share
            /// a parent. An item becomes reusable only once its object is inactive again. Nothing
            /// here deactivates it after SetInfo, so that is left to the xxAutoHide component,
            /// whose delay is set to 1.1 s.
            /// </summary>
            public DamageItem(GameObject root)
            {
                goRoot = GameObject.Instantiate(root, root.transform.parent);
                animator = goRoot.GetComponent<Animator>();
                textNumber = goRoot.transform.Find("Text").GetComponent<Text>();
                autoHide = goRoot.GetComponent<xxAutoHide>();
                autoHide.DelayTime = 1.1f;
                vInitPos = goRoot.transform.localPosition;
                Show = false;
            }

            /// <summary>
            /// 显示
            /// </summary>
            public bool Show
            {
                get { return goRoot.activeSelf; }
                set { goRoot.SetActive(value); }
            }

            /// <summary>
            /// 设置状态
            /// </summary>
            /// <param name="damage">伤害值</param>
            /// <param name="isCrit">会心</param>
            /// <param name="index">排序</param>
            public void SetInfo(int damage, bool isCrit, int index)
            {
                Show = true;
                // Crits fire the Critical animator trigger and ordinary hits fire Hit.
                animator.SetTrigger(isCrit ? "Critical" : "Hit");
                // Mathf.Abs drops any sign, so -120 and 120 both show as 120. Crits gain the 暴
                // prefix, giving 暴120.
                textNumber.text = (isCrit ? "暴" : string.Empty) + Mathf.Abs(damage).ToString();
                // Moving the clone to the last sibling draws the newest popup above the older ones
                // under the same parent.
                goRoot.transform.SetAsLastSibling();
            }

            public void Destory()
            {
                textNumber = null;
                autoHide = null;
                animator = null;
                GameObject.Destroy(goRoot);
            }
        }

        /// <summary>
        /// 状态项
        /// </summary>
        class ImageItem
        {
            private GameObject goRoot;
            private Image imageBuffTag;

            /// <summary>
            /// Tag and buff icons are clones of a template under the same parent, scaled to 0.7 and
            /// hidden until SetInfo is called.
            /// </summary>
            public ImageItem(GameObject root)
            {
                goRoot = GameObject.Instantiate(root, root.transform.parent);
                goRoot.transform.localScale = Vector3.one * 0.7f;
                imageBuffTag = goRoot.GetComponent<Image>();
                Show = false;
            }

            /// <summary>
            /// 显示
            /// </summary>
            public bool Show
            {
                get { return goRoot.activeSelf; }
                set { goRoot.SetActive(value); }
            }

            /// <summary>
            /// 设置状态
            /// </summary>
            /// <param name="buffTag">状态图片名字</param>
            public void SetInfo(string buffTag)
            {
                imageBuffTag.sprite = XXAtlas.Instance.GetSprite(buffTag);
                // The Image sits on goRoot itself, so this reorders the clone and places the
                // newest icon last among its siblings.
                imageBuffTag.transform.SetAsLastSibling();
                Show = true;
            }

            public void Destory()
            {
                imageBuffTag = null;
                GameObject.Destroy(goRoot);
            }
        }
        #endregion

        /// <summary>
        /// When HP reaches zero, UpdateHp copies this value into DeathTimer, and subclasses count
        /// it down to hide the panel.
        /// </summary>
        private const float AutoHideTime = 1f;


        /// <summary>
        /// Set in Init from `unit as FightActor`. Init dereferences it at once, so Init needs a
        /// FightActor.
        /// </summary>
        public FightActor TargetUnit;

        /// <summary>
        /// 死亡计时器
        /// </summary>
        protected float DeathTimer;

        /// <summary>
        /// 状态列表
        /// </summary>
        private List<ImageItem> listBuffs = new List<ImageItem>();

        /// <summary>
        /// 各种类型伤害列表
        /// </summary>
        private List<DamageItem> listDamages = new List<DamageItem>();
        /// <summary>
        /// There is one pool per damage type, each cloned from its own template, so the pools never
        /// share items.
        /// </summary>
        private List<DamageItem> listPhDamages = new List<DamageItem>();
        private List<DamageItem> listMgDamages = new List<DamageItem>();
        private List<DamageItem> listAddBloods = new List<DamageItem>();

        /// <summary>
        /// 状态特效列表
        /// </summary>
        private List<ImageItem> listBuffTags = new List<ImageItem>();

        /// <summary>
        /// 当前状态字典数据
        /// </summary>
        private Dictionary<int, BuffInfo> dict_buff__ = new Dictionary<int, BuffInfo>();

        /// <summary>
        /// 伤害索引计数
        /// </summary>
        private int DamageIndex
        {
            get { return damageIndex; }
            // The counter cycles through -2..2 because any value above 2 wraps to -2. Starting
            // from Init's -1, successive popups get 0, 1, 2, -2, -1, 0 and so on.
            set
            {
                if (value > 2)
                {
                    damageIndex = -2;
                }
                else
                {
                    damageIndex = value;
                }
            }
        }
        private int damageIndex;

        /// <summary>
        /// 血条
        /// </summary>
        private BufferSlider sliderHp;

        /// <summary>
        /// 护盾条
        /// </summary>
        private BufferSlider sliderShield;

        /// <summary>
        /// 状态栏
        /// </summary>
        private GameObject goBuff;

        /// <summary>
        /// 伤害飘字
        /// </summary>
        private GameObject goDamage;

        /// <summary>
        /// 物理伤害飘字
        /// </summary>
        private GameObject goPhDamage;

        /// <summary>
        /// 魔法伤害飘字
        /// </summary>
        private GameObject goMgDamage;

        /// <summary>
        /// 加血飘字
        /// </summary>
        private GameObject goAddBlood;

        /// <summary>
        /// 状态标记栏
        /// </summary>
        private GameObject goBuffTag;

        /// <summary>
        /// base.Init comes first because it supplies collerctor, which every lookup below uses.
        /// </summary>
        public override void Init(Unit unit, int depth, Camera camera, float offset)
        {
            base.Init(unit, depth, camera, offset);
            DamageIndex = -1;
            TargetUnit = unit as FightActor;

            sliderHp = collerctor.Get<GameObject>("SliderHp").GetComponent<BufferSlider>();
            sliderShield = collerctor.Get<GameObject>("SliderShield").GetComponent<BufferSlider>();

            // The templates are hidden, so only their clones ever appear on screen.
            goBuff = collerctor.Get<GameObject>("ImageBuff");
            goBuff.SetActive(false);

            goDamage = collerctor.Get<GameObject>("Damage");
            goDamage.SetActive(false);

            goPhDamage = collerctor.Get<GameObject>("PhDamage");
            goPhDamage.SetActive(false);

            goMgDamage = collerctor.Get<GameObject>("MgDamage");
            goMgDamage.SetActive(false);

            goAddBlood = collerctor.Get<GameObject>("AddBlood");
            goAddBlood.SetActive(false);

            goBuffTag = collerctor.Get<GameObject>("ImageBuffTag");
            goBuffTag.SetActive(false);

            // Both bars start from the target's current values, with false as the third argument.
            // Later updates pass true.
            sliderHp.SetValue(TargetUnit.MaxHp, TargetUnit.Hp, false);
            sliderShield.SetValue(TargetUnit.MaxShield, TargetUnit.Shield, false);
        }

        public override void AddDamage(int type, int damage, bool crit)
        {
            if (IsDisposed) { return; }
            // The int is cast to E_DamageType. Values that match none of the four cases produce no
            // popup.
            switch ((E_DamageType)type)
            {
                case E_DamageType.PhysicalHit:
                    add_phDamage(damage, crit);
                    break;
                case E_DamageType.MagicalHit:
                    add_mgDamage(damage, crit);
                    break;
                case E_DamageType.RealHit:
                    add_damage(damage, crit);
                    break;
                case E_DamageType.Heal:
                    add_Blood(damage, crit);
                    break;
            }
        }

        public override void AddBuffTag(string icon)
        {
            // This check also covers the delayed calls scheduled by UpdateBuffs, which can fire
            // after the component has been disposed.
            if (IsDisposed || XXDataConvert.IsInvalid(icon)) { return; }

            // A hidden tag is reused first. A new clone is added only when every existing tag is
            // visible, so the list grows to the largest number shown at once.
            foreach (var item in listBuffTags)
            {
                if (!item.Show)
                {
                    item.SetInfo(icon);
                    return;
                }
            }

            ImageItem itemtag = new ImageItem(goBuffTag);
            itemtag.SetInfo(icon);
            listBuffTags.Add(itemtag);
        }

        public override void UpdateHp(int hp)
        {
            if (IsDisposed) { return; }
            // At zero or below, both bars are emptied and the death countdown starts. The method
            // returns without showing the panel, so a dead unit never re-shows it here.
            if (hp <= 0)
            {
                DeathTimer = AutoHideTime;
                sliderHp.SetValue(0, 0, true);
                sliderShield.SetValue(0, 0, true);
                return;
            }
            // Any positive HP makes a hidden panel visible again.
            if (!Show)
            {
                Show = true;
            }
            sliderHp.SetValue(TargetUnit.MaxHp, hp, true);
        }

        public override void UpdateShield(int shield)
        {
            if (IsDisposed) { return; }
            sliderShield.SetValue(TargetUnit.MaxShield, shield, true);
        }

        public override void UpdateBuffs(Dictionary<int, BuffInfo> buffDic)
        {
            if (IsDisposed) { return; }
            // The dictionary is rebuilt from scratch on every call, so buffs missing from buffDic
            // disappear from the row.
            dict_buff__.Clear();

            foreach (var buff in buffDic.Values)
            {
                // Buffs whose time is zero or less count as expired and get neither an icon nor a
                // tag.
                if (buff.BuffTime <= 0)
                {
                    continue;
                }
                if (buff.IsNew)
                {
                    // A new buff with a valid flag shows its tag after BuffDelay through a timer.
                    // The lambda uses that iteration's buff.
                    if (!XXDataConvert.IsInvalid(buff.BuffFlag))
                    {
                        XXTimer.CreateTimer(() =>
                        {
                            AddBuffTag(buff.BuffFlag);
                        }, buff.BuffDelay);
                    }
                    // Clearing IsNew on the shared BuffInfo keeps later calls from scheduling the
                    // same tag again.
                    buff.IsNew = false;
                }

                // If BuffId repeats, the last entry read wins.
                if (dict_buff__.ContainsKey(buff.BuffId))
                {
                    dict_buff__[buff.BuffId] = buff;
                }
                else
                {
                    dict_buff__.Add(buff.BuffId, buff);
                }
            }

            // Icons are assigned to the pooled slots in dictionary order, skipping buffs without
            // an icon. Missing slots are cloned, and the leftovers are hidden afterwards. For
            // example, with 3 slots and 2 buffs that have icons, slots 0 and 1 are set and slot 2
            // is hidden.
            int index = 0;
            foreach (var item in dict_buff__.Values)
            {
                if (XXDataConvert.IsInvalid(item.BuffIcon))
                {
                    continue;
                }

                if (index < listBuffs.Count)
                {
                    listBuffs[index].SetInfo(item.BuffIcon);
                }
                else
                {
                    ImageItem buffitem = new ImageItem(goBuff);
                    buffitem.SetInfo(item.BuffIcon);
                    listBuffs.Add(buffitem);
                }
                index++;
            }

            for (int i = index; i < listBuffs.Count; i++)
            {
                listBuffs[i].Show = false;
            }
        }

        /// <summary>
        /// 添加伤害
        /// </summary>
        /// <param name="damage">伤害值</param>
        /// <param name="crit">是否暴击</param>
        private void add_damage(int damage, bool crit)
        {
            // All four damage kinds advance the one shared counter before picking a slot, so mixed
            // hits interleave in a single 0, 1, 2, -2, -1 cycle.
            DamageIndex++;
            foreach (var item in listDamages)
            {
                if (!item.Show)
                {
                    item.SetInfo(damage, crit, DamageIndex);
                    return;
                }
            }

            // Every pooled item is visible, so this adds a new clone of the true-damage template.
            DamageItem hitItem = new DamageItem(goDamage);
            hitItem.SetInfo(damage, crit, DamageIndex);
            listDamages.Add(hitItem);
        }

        /// <summary>
        /// 添加物理伤害
        /// </summary>
        /// <param name="damage">伤害值</param>
        /// <param name="crit">是否暴击</param>
        private void add_phDamage(int damage, bool crit)
        {
            // Same pooling as add_damage, but over listPhDamages and the physical template.
            DamageIndex++;
            foreach (var item in listPhDamages)
            {
                if (!item.Show)
                {
                    item.SetInfo(damage, crit, DamageIndex);
                    return;
                }
            }

            DamageItem hitItem = new DamageItem(goPhDamage);
            hitItem.SetInfo(damage, crit, DamageIndex);
            listPhDamages.Add(hitItem);
        }

        /// <summary>
        /// 添加魔法伤害
        /// </summary>
        /// <param name="damage">伤害值</param>
        /// <param name="crit">是否暴击</param>
        private void add_mgDamage(int damage, bool crit)
        {
            // Same pooling as add_damage, but over listMgDamages and the magic template.
            DamageIndex++;
            foreach (var item in listMgDamages)
            {
                if (!item.Show)
                {
                    item.SetInfo(damage, crit, DamageIndex);
                    return;
                }
            }

            DamageItem hitItem = new DamageItem(goMgDamage);
            hitItem.SetInfo(damage, crit, DamageIndex);
            listMgDamages.Add(hitItem);
        }

        /// <summary>
        /// 添加回血
        /// </summary>
        /// <param name="damage">回血值</param>
        /// <param name="crit">是否暴击</param>
        private void add_Blood(int damage, bool crit)
        {
            // Heals use the same pooling and counter, with their own template and list.
            DamageIndex++;
            foreach (var item in listAddBloods)
            {
                if (!item.Show)
                {
                    item.SetInfo(damage, crit, DamageIndex);
                    return;
                }
            }

            DamageItem hitItem = new DamageItem(goAddBlood);
            hitItem.SetInfo(damage, crit, DamageIndex);
            listAddBloods.Add(hitItem);
        }

        public override void Dispose()
        {
            // Only the clones are destroyed below. The templates are merely dereferenced.
            base.Dispose();

            TargetUnit = null;

            sliderHp = null;
            sliderShield = null;

            goBuff = null;
            foreach (var item in listBuffs)
            {
                item.Destory();
            }
            listBuffs.Clear();

            goDamage = null;
            foreach (var item in listDamages)
            {
                item.Destory();
            }
            listDamages.Clear();

            goPhDamage = null;
            foreach (var item in listPhDamages)
            {
                item.Destory();
            }
            listPhDamages.Clear();

            goMgDamage = null;
            foreach (var item in listMgDamages)
            {
                item.Destory();
            }
            listMgDamages.Clear();

            goAddBlood = null;
            foreach (var item in listAddBloods)
            {
                item.Destory();
            }
            listAddBloods.Clear();

            goBuffTag = null;
            foreach (var item in listBuffTags)
            {
                item.Destory();
            }
            listBuffTags.Clear();
        }
    }
}
