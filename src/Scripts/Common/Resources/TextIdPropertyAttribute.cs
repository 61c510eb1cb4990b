/*
 * Maps a string to the Message.Common_msg member of the same name, falling back to LINE_FEED.
 */
using UnityEngine;

/// <summary>
/// EditorのPropertyで使用する
/// </summary>
public class TextIdPropertyAttribute : PropertyAttribute
{
	/// <summary>
	/// 文字列からenumに変換する
	/// 新しいid追加したときに取得できない可能性があるので注意
	/// </summary>
	public static Message.Common_msg ToEnum(string str)
	{
		if (System.Enum.IsDefined(typeof(Message.Common_msg), str))
		{
			return (Message.Common_msg)System.Enum.Parse(typeof(Message.Common_msg), str);
		}
		// The same fallback is returned for names that are not defined, since IsDefined is
		// case-sensitive.
		return Message.Common_msg.LINE_FEED;
	}
}
