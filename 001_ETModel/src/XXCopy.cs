using UnityEngine;

/// <summary>
/// Copy text to and get text from the clipboard.
/// </summary>
public class XXCopy
{
    /// <summary>
    /// Copy content to clipboard
    /// </summary>
    public static void Copy(string content)
    {
#if WINDOWS
        var textBuffer = new TextEditor();
        textBuffer.text = content;
        textBuffer.SelectAll();
        textBuffer.Copy();
#endif
    }

    /// <summary>
    /// Get text from clipboard
    /// </summary>
    public static string Get()
    {
#if WINDOWS
        var textBuffer = new TextEditor();
        textBuffer.Paste();
        return textBuffer.text;
#else
		return string.Empty;
#endif
    }
}
