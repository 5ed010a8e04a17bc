/*
 * Wraps a Text in a background Image that is resized to the text's preferred size plus the Left,
 * Right, Top and Bottom padding. Init anchors both at the top-left and places the text at (Left,
 * -Top), with wrapping at TextMaxWidth. Update calls Refresh again whenever the preferred size
 * changes, which also restarts the ShowTime countdown. Once that countdown runs out, or the text
 * is empty, both are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文本背景图，根据文本大小自动变化背景图大小
/// </summary>
[DisallowMultipleComponent]
public class TextImageAutoSize : MonoBehaviour
{
    [Tooltip("背景Image控件")]
    public Image imageBg;
    [Tooltip("文本控件")]
    public Text textContent;

    private float fTime__ = 0;
    [Tooltip("显示时间，0表示不限时")]
    public float ShowTime = 5;

    public int Left = 55;
    public int Right = 15;
    public int Top = 40;
    public int Bottom = 20;

    [Range(1.0f, 1.5f)]
    public float lineSpacing = 1.0f;     // 行距

    public int TextMaxWidth = 450;
    public int TextMinHight = 35;

    Vector2 Anchor = new Vector2(0, 1);
    void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (imageBg == null || textContent == null)
            return;

        imageBg.rectTransform.anchorMax = Anchor;
        imageBg.rectTransform.anchorMin = Anchor;
        imageBg.rectTransform.pivot = Anchor;
        imageBg.transform.localPosition = Vector3.zero;

        textContent.rectTransform.anchorMax = Anchor;
        textContent.rectTransform.anchorMin = Anchor;
        textContent.rectTransform.pivot = Anchor;
        textContent.transform.localPosition = new Vector3(Left, -Top, 0);

        textContent.alignment = TextAnchor.UpperLeft;
        textContent.transform.localScale = Vector3.one;
        textContent.fontSize = 32;
        textContent.fontStyle = FontStyle.Normal;
        textContent.horizontalOverflow = HorizontalWrapMode.Wrap;
        textContent.verticalOverflow = VerticalWrapMode.Overflow;
        textContent.lineSpacing = lineSpacing;

        // The width fixes where lines wrap, so preferredHeight grows with the number of lines.
        textContent.rectTransform.sizeDelta = new Vector2(TextMaxWidth, TextMinHight);

        Refresh();
    }

    /// <summary>
    /// 接收文本信息之后刷新
    /// </summary>
    /// <param name="content"></param>
    public void SetInfo(string content)
    {
        // Skips Refresh, and Update then hides both controls because the text is empty.
        if (content == string.Empty)
        {
            textContent.text = string.Empty;
            return;
        }
        textContent.text = content;

        Refresh();
    }

    public void Refresh()
    {
        if (imageBg == null)
            return;
        textContent.enabled = true;
        imageBg.enabled = true;
        fTime__ = ShowTime;
        Vector2 size = get_text_size();
        // Example: preferred size 600 x 70 with TextMaxWidth 450 gives 450 + 55 + 15 = 520 by 70 +
        // 40 + 20 = 130.
        imageBg.rectTransform.sizeDelta = new Vector2((int)Mathf.Min(TextMaxWidth, size.x) + Left + Right,
                    (int)size.y + Top + Bottom);

        lastTextSize__ = size;
    }

    void Update()
    {
        if (textContent == null || imageBg == null)
            return;

        if (textContent.text == string.Empty)
        {
            textContent.enabled = false;
            imageBg.enabled = false;
            return;
        }

        if (lastTextSize__ != get_text_size())
            Refresh();
        else if (fTime__ > 0)
        {
            fTime__ -= Time.deltaTime;
            if (fTime__ <= 0)
            {
                textContent.enabled = false;
                imageBg.enabled = false;
            }
        }
    }

    private Vector2 lastTextSize__ = Vector2.one;
    private Vector2 get_text_size()
    {
        if (textContent == null)
            return Vector2.zero;
        return new Vector2(textContent.preferredWidth, textContent.preferredHeight);
    }
}
