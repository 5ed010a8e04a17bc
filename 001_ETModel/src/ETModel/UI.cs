/*
 * Ties a UI entity to the GameObject it was created with, and destroys that GameObject when the
 * entity is disposed.
 */
using UnityEngine;

namespace ETModel
{
    [ObjectSystem]
    public class UIAwakeSystem : AwakeSystem<UI, GameObject>
    {
        public override void Awake(UI self, GameObject gameObject)
        {
            self.GameObject = gameObject;
        }
    }

    /// <summary>
    /// A UI entity and its GameObject, which is destroyed with it.
    /// </summary>
    public sealed class UI : Entity
    {
        public GameObject GameObject { get; set; }

        public override void Dispose()
        {
            // The guard keeps a second Dispose from destroying the GameObject again.
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            UnityEngine.Object.Destroy(this.GameObject);
            this.GameObject = null;
        }
    }
}
