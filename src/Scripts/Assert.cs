/*
 * Assertion helper whose calls are compiled away unless ENABLE_ASSERTION is defined; a false
 * condition logs, then throws.
 */
using System.Diagnostics;
using System;
using UnityEngine;

public static class Assert
{
	[Conditional("ENABLE_ASSERTION")]
	public static void Test( bool condition, string message )
	{
		if( condition == false ) {
			UnityEngine.Debug.LogError( "[Assert] Failure:\n\t"+message );
			throw new Exception( message );
		}
	}
}
