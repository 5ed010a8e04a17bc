/*
 * Counts a Text from one integer to another over time seconds of unscaled time. The component
 * enables itself while counting and disables itself when done. While counting it shows the number
 * and append, and at rest it shows the number, append and strMax.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class NumberScroll : MonoBehaviour
{
    private Text textRoot;

    public float time = 0.2f;
    private int oldNumber;
    private int newNumber;

    private float cur;

    private float add;

    private string strMax = string.Empty;

    private string append = string.Empty;

    private void Init()
    {
        textRoot = GetComponent<Text>();
        if (textRoot == null)
        {
            enabled = false;
            return;
        }
        oldNumber = 0;
        newNumber = 0;
        strMax = string.Empty;
    }

    /// <summary>
    /// Clears the text and stops any count in progress.
    /// </summary>
    public void SetValue()
    {
        if (textRoot == null)
        {
            Init();
        }
        textRoot.text = string.Empty;
        enabled = false;
    }

    public void SetValue(int oldNum, int newNum, string strMax = "", string append = "")
    {
        if (textRoot == null)
        {
            Init();
        }

        oldNumber = oldNum;
        newNumber = newNum;
        this.append = append;

        cur = oldNum;
        this.strMax = strMax;

        textRoot.text = string.Format("{0}{1}{2}", oldNumber, append, strMax);

        // Equal values leave nothing to animate, and returning here also avoids a zero rate.
        if (oldNum == newNum)
        {
            enabled = false;
            return;
        }
        else
        {
            enabled = true;
        }

        // Rate in units per second. For example, 0 to 100 with time 0.2 gives add 500, so the
        // count finishes after about 0.2 seconds.
        add = (newNum - oldNum) / time;
    }

    private void Update()
    {
        cur += add * Time.unscaledDeltaTime;

        // The sign of add decides which comparison ends the count; the int cast truncates toward
        // zero.
        if (add > 0 ? (int)cur >= newNumber : (int)cur <= newNumber)
        {
            cur = newNumber;
            textRoot.text = string.Format("{0}{1}{2}", (int)cur, append, strMax);
            enabled = false;
        }
        else
        {
            textRoot.text = string.Format("{0}{1}", (int)cur, append);
        }
    }
}
