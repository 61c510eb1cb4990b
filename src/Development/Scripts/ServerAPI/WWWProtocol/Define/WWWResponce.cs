using UnityEngine;

/**
 * レスポンスが返却された時のデリゲート
 */
public delegate void WWWResponce(WWW www, byte[] responce);

/**
 * 画像レスポンスが返却された時のデリゲート
 */
public delegate void WWWImageResponce(WWW www, byte[] responce);

/**
 * JSONレスポンスが返却された時のデリゲート
 */
public delegate void WWWJSONResponce<T>(WWW www, T data) where T : new();
