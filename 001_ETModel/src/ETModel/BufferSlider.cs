using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    /// <summary>
    /// A bar with a trailing buffer: the value image jumps to the new fill, and with buffer on the
    /// buffer image follows it at speed (fill per second); with buffer off both are set at once.
    /// </summary>
    public class BufferSlider : MonoBehaviour
    {
        public Image imageValue;
        public Image imageBuffer;
        public float speed = 1f;

        private float target;

        public void SetValue(int max, int value, bool buffer)
        {
            // A max of 0 or below shows an empty bar.
            this.target = max > 0 ? Mathf.Clamp01((float)value / max) : 0f;
            this.imageValue.fillAmount = this.target;
            if (!buffer && this.imageBuffer != null)
            {
                this.imageBuffer.fillAmount = this.target;
            }
        }

        private void Update()
        {
            if (this.imageBuffer == null)
            {
                return;
            }
            this.imageBuffer.fillAmount = Mathf.MoveTowards(this.imageBuffer.fillAmount, this.target, this.speed * Time.deltaTime);
        }
    }
}
