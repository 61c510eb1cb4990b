/**
 * リクエストの進行状況が変化した際のデリゲート
 */
public delegate void WWWProgressChanged(float progress);
