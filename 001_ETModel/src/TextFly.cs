/*
 * Shows a short-lived floating number. CreateFly clones a Text template under the same parent,
 * puts it on top, colours and prefixes it, starts an alpha fade and adds a TextFly that moves the
 * clone vertically. The TextFly then destroys the clone after SHOW_TIME.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFly : MonoBehaviour  
{
    // 静态方法，创建一个Text对象
    public static void CreateFly(Text ui_text, string content, bool add = true, bool up = true )
    {
        if (ui_text == null)
            return;

        Text t = UnityEngine.GameObject.Instantiate( ui_text , ui_text.transform.parent );
        t.transform.SetAsLastSibling();
        // Fades over the same 0.8 s as the lifetime, so the clone is nearly invisible when it is
        // destroyed.
        t.CrossFadeAlpha(0, SHOW_TIME, false);

        t.horizontalOverflow = HorizontalWrapMode.Overflow;
        t.verticalOverflow = VerticalWrapMode.Overflow;

        t.fontSize = 35;
        // Gains get a '+' prefix and green, and anything else keeps its text and turns red.
        t.text = add ? string.Format("+{0}",content) : content;
        t.color = add ? Color.green : Color.red;
        TextFly tf = t.gameObject.AddComponent<TextFly>();
        tf.SetInfo(up);
    }

    private float timer__ = 0;
    private Vector3 Pos
    {
        get
        {
            return gameObject.transform.position;
        }
    }

    private const float SPEED = 0.8f;
    private const float SHOW_TIME = 0.8f;

    private bool bStart__ = false;
    private bool bUp__ = true;
    public void SetInfo( bool up )
    {
        bUp__ = up;
        bStart__ = true;
        timer__ = 0;
    }

    void Update()
    {
        if (bStart__)
        {
            timer__ += Time.deltaTime;
            // Rises (falls when not up) SPEED world units per second. z is reset to 0.
            gameObject.transform.position = new Vector3(this.Pos.x, this.Pos.y + Time.deltaTime * (bUp__ ? SPEED : -SPEED));
            if (timer__ > SHOW_TIME)
            {
                bStart__ = false;
                timer__ = 0;
                GameObject.Destroy(this.gameObject);
            }
        }
    }
}
