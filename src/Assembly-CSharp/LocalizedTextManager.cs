/*
 * Holds one MessageData table per language and serves localized strings and font settings for the
 * current language. Initialize builds a language-to-table dictionary from the serialized Texts
 * array, then picks the starting language from the device locale string and falls back to English.
 * The indexer reads strings from the current language's table. The Language setter raises
 * OnLanguageChanged only when the value really changes. GetFontInfomation maps the current
 * language to a fixed index in Fonts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 全言語のテキスト情報を持っているクラス
/// </summary>
public class LocalizedTextManager : Singleton<LocalizedTextManager>
{
	/// <summary>
	/// テキスト情報が持っている言語
	/// </summary>
	[HideInInspector]
	[SerializeField]
	MessageData.LANGUAGE m_Language;

	/// <summary>
	/// メッセージデータたち
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public MessageData[]	Texts;

	[SerializeField]
	public FontInfomation[]		Fonts;

	/// <summary>
	/// メッセージデータたち
	/// </summary>
	Dictionary<MessageData.LANGUAGE, MessageData> mTexts;

	protected override void Initialize ()
	{
		base.Initialize ();

		mTexts = new Dictionary<MessageData.LANGUAGE, MessageData>();

		// Dictionary.Add throws on a second entry for the same language, so Texts may hold at most
		// one MessageData per language.
		foreach( var md in Texts ) {
			mTexts.Add(md.language, md);
		}

		var strLang = Native.GetSystemLocale();
		switch(strLang){
			case "ja_JP":
			    m_Language = MessageData.LANGUAGE.JAPAN;
				break;
			case "en_US":
			    m_Language = MessageData.LANGUAGE.ENGLISH;
				break;
			case "zh_CN":
				m_Language = MessageData.LANGUAGE.CHINESE;
				break;
			case "zh_TW":
				m_Language = MessageData.LANGUAGE.TAIWAN;
				break;
			// Hong Kong and Taiwan locales share the TAIWAN table.
			case "zh_HK":
				m_Language = MessageData.LANGUAGE.TAIWAN;
				break;
			case "ko_KR":
				m_Language = MessageData.LANGUAGE.KOREAN;
				break;
			// Any other locale string falls back to English after being logged; for example
			// "en_GB" matches no case and lands here.
			default:
				Debug.Log("lang: " + strLang );
				m_Language = MessageData.LANGUAGE.ENGLISH;
				break;
				
		}
	}

	/// <summary>
	/// 言語を取得する
	/// </summary>
	/// <value>The language.</value>
	public MessageData.LANGUAGE Language {
		get { return m_Language; }
		set {
			// 同じ言語に変更することはできない
			if( m_Language == value ) {
				return;
			}
			// 言語変更
			m_Language = value;

			// 言語変更コールバック
			if( OnLanguageChanged != null ) {
				OnLanguageChanged( value );
			}
		}
	}

	/// <summary>
	/// 言語変更コールバック
	/// </summary>
	public event Action<MessageData.LANGUAGE> OnLanguageChanged;

	/// <summary>
	/// idに対応したテキストを返す
	/// </summary>
	/// <param name="id">identifier.</param>
	public string this[Message.Common_msg id] {
		// Throws KeyNotFoundException if Texts had no entry for the current language. The message
		// enum is passed as an int index into that language's table.
		get { return mTexts[m_Language].GetString( ( int )id ); }
	}

	void OnDestroy() {

		// Dropping subscribers here stops this object's event from holding references to listeners
		// after destruction.
		OnLanguageChanged = null;
	}

	public FontInfomation GetFontInfomation() {

		// Fonts needs at least four entries: index 0 for Japanese, English and any other language,
		// 1 for Korean, 2 for Chinese and 3 for Taiwan. Each entry's Language field is not
		// consulted.
		switch( m_Language )
		{
			case MessageData.LANGUAGE.JAPAN:
			case MessageData.LANGUAGE.ENGLISH:
				return Fonts[0];

			case MessageData.LANGUAGE.KOREAN:
				return Fonts[1];

			case MessageData.LANGUAGE.CHINESE:
				return Fonts[2];
			case MessageData.LANGUAGE.TAIWAN:
				return Fonts[3];

			default:
				return Fonts[0];
		}
	}
}

[System.Serializable]
public class FontInfomation{
	  public MessageData.LANGUAGE Language;
	  public Font FontFile;
	  public Material Material3D;
	  public float LineSpace;
}
