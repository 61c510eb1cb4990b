/**
 * 致命的なエラーが発生した時に通知するデリゲート
 */
public delegate void WWWFatalHandler();
