/*
 * Opens the platform touch-screen keyboard with the settings in info. A coroutine waits until the
 * keyboard becomes visible and then until it is dismissed. It cleans the text and passes it to the
 * delegate given to Open. Close stores the text in InputText, copies it into a TextMesh on this
 * object or a child if one exists, and fires the delegate once before clearing it. Open starts a
 * coroutine, so it needs an active component.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Keyboard. 
/// iOS/Android ãã«ã­ãã£ã«å¯¾å¿ããããªãã£ããã­ã¼ãã¼ããªã¼ãã³ãã¾ãã
/// å¥åçµäºã¾ã§ã®ä¼æ©ãè¡ã. 
/// Keyboard.Open( void Callback( string ) )
/// ã§åä½ãã¾ãã
/// 
/// InputText ã«å¥åã®ããã¹ããæ ¼ç°ãã¾ãã
/// </summary>
public class Keyboard : MonoBehaviour
{
    public enum RESULT
    {
        SUCCESS = 1,
        ERROR_SPACE_ONLY = -1,
    }

    [Serializable]
    public class OpenInfo
    {
        public TouchScreenKeyboardType type;
        public bool secure;
        public string default_text = string.Empty;
        /// <summary>
        /// With the default of 1, only the first character of the input survives the length cut.
        /// </summary>
        public int text_length_max = 1;
    }
    public OpenInfo info;
    public string InputText;
    public delegate void OnCloseCompleteDelegate(RESULT result, string _text);
    OnCloseCompleteDelegate onCloseCompleteDelegate = null;

    public void Open(OnCloseCompleteDelegate handle)
    {
        onCloseCompleteDelegate = handle;
        // ã­ã¼ãã¼ãéãã
        StartCoroutine(InputInviteCode());
    }

    private IEnumerator InputInviteCode()
    {
        // Autocorrection and multiline are both passed as false; only the keyboard type and the
        // secure flag come from info.
        var key = TouchScreenKeyboard.Open(info.default_text, info.type, false, false, info.secure);
        // è¡¨ç¤ºã¾ã§ç­ã
        while (!TouchScreenKeyboard.visible)
        {
            yield return null;
        }
        Debug.Log("[Keyboard] is visible");
        // å¥åå®äºã¾ã§ä¼æ©
        while (key.active)
        {
            yield return null;
        }
        Debug.Log("[Keyboard] is inacitve");
        // å¥åãããåå¾
        key.text = key.text.Trim();
        key.text = ReplaceSurrogateChar(key.text);
        // For example, "abcdef" with text_length_max 4 becomes "abcd", and a shorter text is kept
        // whole.
        key.text = key.text.Substring(0, Mathf.Min(key.text.Length, info.text_length_max));
        Close(key.text);
    }

    /// <summary>
    /// On the first surrogate found, two chars are removed and one space is inserted. The scan then
    /// restarts on the new string. For example, "a😀b" (four chars) becomes "a b" (three chars).
    /// </summary>
    private string ReplaceSurrogateChar(string source) {
        for (int i = 0; i < source.Length; i++) {
            if (char.IsSurrogate(source, i)) {
                source = source.Remove(i, 2);
                source = source.Insert(i, " ");
                return ReplaceSurrogateChar(source);
            }
        }

        return source;
    }

    public void Close(string text)
    {
        RESULT result = RESULT.SUCCESS;
        InputText = text;
        // GetComponentInChildren also searches this GameObject itself before its children.
        if (GetComponentInChildren<TextMesh>() != null)
        {
            GetComponentInChildren<TextMesh>().text = InputText;
        }
        if (onCloseCompleteDelegate != null)
        {
            onCloseCompleteDelegate(result, text);
            // The delegate is cleared after the call, so a later Close updates the text without
            // calling it again.
            onCloseCompleteDelegate = null;
        }
    }
}
