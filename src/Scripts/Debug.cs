/*
 * Project-wide replacement for UnityEngine.Debug: being in the global namespace, it takes
 * precedence over the UnityEngine import, so plain Debug calls land here and are forwarded only
 * when isEnable is true. Arguments are still evaluated at the call site when nothing is printed.
 */
using UnityEngine;

/// <summary>
/// Loggingの際は必ずこちらを使用する！(デバッグビルド時のみ出力される）
/// </summary>
public static class Debug
{
	public static void Break()
	{
		if( isEnable ) {
			UnityEngine.Debug.Break();
		}
	}

	public static void Log( object message )
	{
		if( isEnable ) {
			UnityEngine.Debug.Log( message );
		}
	}

	public static void Log( object message, UnityEngine.Object context )
	{
		if( isEnable ) {
			UnityEngine.Debug.Log( message, context );
		}
	}

	public static void LogWarning( object message )
	{
		if( isEnable ) {
			UnityEngine.Debug.LogWarning( message );
		}
	}

	public static void LogWarning( object message, UnityEngine.Object context )
	{
		if( isEnable ) {
			UnityEngine.Debug.LogWarning( message, context );
		}
	}

	public static void LogError( object message )
	{
		if( isEnable ) {
			UnityEngine.Debug.LogError( message );
		}
	}

	public static void LogError( object message, UnityEngine.Object context )
	{
		if( isEnable ) {
			UnityEngine.Debug.LogError( message, context );
		}
	}

	public static void DrawLine( Vector3 start, Vector3 end, Color color ) {
		if( isEnable ) {
			UnityEngine.Debug.DrawLine( start, end, color );
		}
	}

	private static bool isEnable
	{
		// Read on every call; Unity reports true in the editor and in development builds.
		get { return UnityEngine.Debug.isDebugBuild; }
	}
}
