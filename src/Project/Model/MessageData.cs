/*
 * Holds one language's strings, looked up by id, and maps the LANGUAGE enum to short suffix codes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class MessageData : DataClassBase 
{
	/** 言語の列挙 */
	public enum LANGUAGE
	{
		/// <summary>
		/// Values double as indices into language_suffix, so the two must stay in the same order.
		/// MAX_NUM has no suffix entry.
		/// </summary>
		JAPAN = 0,	//!< 日本語.
		ENGLISH,	//!< 英語.
		KOREAN,		//!< 韓国
		CHINESE,	//!< 中国
		TAIWAN,		//!< 台湾
		MAX_NUM
	};
	public LANGUAGE language;

	public List<string> data = new List<string>( );

	/** language suffix */
	public static string[] language_suffix = {
		"ja",	// japan
		"en",	// english
		"kr",	// korean
		"ch",	// china
		"tw",	// taiwan
	};

	/** 言語文字取得 */
	public static string GetCurrentSuffix( LANGUAGE lang = LANGUAGE.JAPAN )
	{
		// ENGLISH, which is 1, gives "en".
		return language_suffix[ (int)lang ];
	}
	public string GetString( int id )
	{
		if( data == null ) return string.Empty;
		// Ids at or past the end give an empty string. A negative id reaches the indexer, which
		// throws.
		if( id >= data.Count ) return string.Empty;

		return data[ id ];
	}
}
