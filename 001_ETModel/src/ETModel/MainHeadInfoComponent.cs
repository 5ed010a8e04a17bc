/*
 * MainHeadInfoComponent is the head display for the main-scene unit: a name, a title, a speech
 * bubble and one tag out of a set. Init sets strABName before base.Init, then binds the labels and
 * wraps the Talk and Tag sub-objects. SetTalk and SetTag first call the base and then update the
 * matching wrapper. Talk shows the bubble only for valid content. Tag keeps at most one child icon
 * visible. Dispose releases the wrappers before the base cleanup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class MainHeadInfoComponent : BaseHeadInfoComponent
    {
        private const string AB_NAME = "UIMainHeadInfo";

        /// <summary>
        /// 名字标签
        /// </summary>
        private Text textName;

        /// <summary>
        /// 称号，称谓
        /// </summary>
        private Text textTitle;

        /// <summary>
        /// 对话框
        /// </summary>
        public class Talk
        {
            Transform tsRoot;
            Text textContent;
            TextTypeWriter typeWriter;

            public Talk(Transform root)
            {
                tsRoot = root;
                // The bubble root carries its own ReferenceCollector, separate from the panel's.
                var collerctor = tsRoot.GetComponent<ReferenceCollector>();
                textContent = collerctor.Get<GameObject>("TextContent").GetComponent<Text>();
                typeWriter = textContent.GetComponent<TextTypeWriter>();
                Show = false;
            }

            public bool Show
            {
                get { return tsRoot.gameObject.activeSelf; }
                set { tsRoot.gameObject.SetActive(value); }
            }

            public void SetInfo(string content)
            {
                // Invalid content hides the bubble and returns. Valid content is handed to the
                // typewriter, which updates the text.
                Show = !XXDataConvert.IsInvalid(content);
                if (!Show)
                {
                    return;
                }
                typeWriter.UpdateText(content);
                Show = true;
            }
        }

        private Talk talk;

        /// <summary>
        /// 标签
        /// </summary>
        public class Tag
        {
            /// <summary>
            /// 标签项
            /// </summary>
            public class TagItem
            {
                Transform tsRoot;
                public TagItem(Transform root)
                {
                    tsRoot = root;
                }

                public bool Show
                {
                    get { return tsRoot.gameObject.activeSelf; }
                    set { tsRoot.gameObject.SetActive(value); }
                }
            }

            Transform tsRoot;

            public Tag(Transform root)
            {
                tsRoot = root;

                // Each enum value other than Invalid maps to a child named after its numeric
                // value. For example, a value of 3 looks up "Tag3".
                foreach (E_HeadTagType item in Enum.GetValues(typeof(E_HeadTagType)))
                {
                    if (item == E_HeadTagType.Invalid) { continue; }
                    var tagitem = new TagItem(tsRoot.Find(string.Format("Tag{0}", (int)item)));
                    dictTagItems.Add(item, tagitem);
                }
            }

            /// <summary>
            /// Field initializers run before the constructor body, so this dictionary already
            /// exists when the constructor fills it.
            /// </summary>
            Dictionary<E_HeadTagType, TagItem> dictTagItems = new Dictionary<E_HeadTagType, TagItem>();

            /// <summary>
            /// Only the entry whose key matches stays active. Invalid is not in the dictionary, so
            /// passing it hides every tag.
            /// </summary>
            public void SetInfo(E_HeadTagType type)
            {
                foreach (var item in dictTagItems)
                {
                    item.Value.Show = item.Key == type;
                }
            }
        }

        private Tag tag;

        public override void Init(Unit unit, int depth, Camera main, float heightOffset)
        {
            strABName = AB_NAME;
            base.Init(unit, depth, main, heightOffset);

            textName = collerctor.Get<GameObject>("TextName").GetComponent<Text>();
            textTitle = collerctor.Get<GameObject>("TextTitle").GetComponent<Text>();
            talk = new Talk(collerctor.Get<GameObject>("Talk").transform);
            tag = new Tag(collerctor.Get<GameObject>("Tag").transform);

            textName.text = TargetUnit.UnitName;
            textTitle.text = TargetUnit.Title;
        }

        public override void SetNameColor(Color color)
        {
            base.SetNameColor(color);
            // The null check lets the color be applied before Init or after Dispose without
            // failing.
            if (textName != null)
            {
                textName.color = color;
            }
        }

        public override void Dispose()
        {
            // The wrappers are dropped before base.Dispose, so none of them outlive the panel they
            // point into.
            textName = null;
            textTitle = null;
            talk = null;
            tag = null;
            base.Dispose();
        }

        public override void SetTalk(string content)
        {
            base.SetTalk(content);
            talk.SetInfo(content);
        }

        public override void SetTag(E_HeadTagType type)
        {
            base.SetTag(type);
            tag.SetInfo(type);
        }
    }
}
