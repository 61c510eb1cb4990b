/**
 * リクエストが失敗した時に通知するデリゲート
 */
public delegate void WWWFailed( string errorMessage );
