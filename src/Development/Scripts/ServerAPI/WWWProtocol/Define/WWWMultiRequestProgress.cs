/**
 * マルチリクエストの進行状況が変化した際のデリゲート
 */
public delegate void WWWMultiRequestProgress(float progress);
