/*
 * Reveals the last Count characters of a Text one at a time, one every Speed seconds. Start takes
 * the text currently in the component, and UpdateText replaces it. When Loop is set, the tail is
 * hidden again after the full text has shown for one interval. Otherwise the component disables
 * itself and the full text stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTypeWriter : MonoBehaviour
{
    [Tooltip("结尾的多少个字符开始逐个显示隐藏，0时表示全部字符")]
    public int Count = 0;
    [Tooltip("逐个显示隐藏的时间,单位秒")]
    public float Speed = 1.0f;
    [Tooltip("是否循环，true为循环")]
    public bool Loop = true;

    private Text text__ = null;

    private string targetContent__ = string.Empty;
    private float timer__ = 0;
    int count__ = 0;
    private void Start()
    {
        text__ = this.gameObject.GetComponent<Text>();
        if (text__ == null)
            return;
        // UpdateText before Start already took the content and shortened the shown text.
        if (targetContent__ != string.Empty)
            return;
        targetContent__ = text__.text;
        // Count is changed in place, so a shorter text lowers it for any later UpdateText call.
        // Zero or less hides the whole text.
        if(Count <= 0 || Count > targetContent__.Length)
            Count = targetContent__.Length;
        count__ = Count;
        text__.text = targetContent__.Substring(0, targetContent__.Length - count__);
    }

    private void Update()
    {
        timer__ += Time.deltaTime;
        if (timer__ < Speed)
            return;
        timer__ = 0;
        --count__;
        // Example: "Loading..." with Count 3 shows "Loading", then one more dot each tick up to
        // the full text, and on the next tick returns to "Loading".
        if (count__ < 0)
        {
            if(Loop == false)
            {
                this.enabled = false;
                return;
            }else
                count__ = Count;
        }
        text__.text = targetContent__.Substring(0, targetContent__.Length - count__);
    }

    public void UpdateText(string content)
    {
        if (text__ == null)
            text__ = this.gameObject.GetComponent<Text>();
        if (text__ == null)
            return;
        targetContent__ = content;
        if (Count <= 0 || Count > targetContent__.Length)
            Count = targetContent__.Length;
        count__ = Count;
        text__.text = targetContent__.Substring(0, targetContent__.Length - count__);
    }
}
