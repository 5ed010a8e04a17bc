/*
 * NPCHeadInfoComponent is an NPC head display with a name label and a pending-task marker. Init
 * sets strABName before base.Init, then binds the label and marker from the collector and fills in
 * the unit's name. ShowHint calls the base, then shows the marker only when the count is positive.
 * Dispose drops both references before the base cleanup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    public class NPCHeadInfoComponent : BaseHeadInfoComponent
    {
        private const string AB_NAME = "UINPCHeadInfo";

        /// <summary>
        /// 名字标签
        /// </summary>
        private Text textName;

        /// <summary>
        /// 待接任务
        /// </summary>
        public class Task
        {
            Transform tsRoot;

            public Task(Transform root)
            {
                tsRoot = root;
            }

            public bool Show
            {
                get { return tsRoot.gameObject.activeSelf; }
                set { tsRoot.gameObject.SetActive(value); }
            }
        }

        private Task task;

        public override void Init(Unit unit, int depth, Camera main, float heightOffset)
        {
            strABName = AB_NAME;
            base.Init(unit, depth, main, heightOffset);

            textName = collerctor.Get<GameObject>("TextName").GetComponent<Text>();
            task = new Task(collerctor.Get<GameObject>("Task").transform);

            textName.text = TargetUnit.UnitName;
        }

        public override void ShowHint(int count)
        {
            base.ShowHint(count);
            // Any count above zero shows the marker. Zero or a negative count hides it.
            task.Show = count > 0 ? true : false;
        }

        public override void Dispose()
        {
            textName = null;
            task = null;
            base.Dispose();
        }
    }
}
