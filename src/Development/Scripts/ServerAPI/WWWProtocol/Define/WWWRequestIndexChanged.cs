/**
 * リクエストの実行インデックスが変化した際のデリゲート
 */
public delegate void WWWRequestIndexChanged(int index);
