/*
 * A base component for one JSON HTTP request. Start sends the request that the subclass overrides
 * describe, and the component destroys its own GameObject once a response or failure arrives. A
 * response with a non-empty error or maintenance list is reported through the error event with its
 * first entry. Otherwise the parsed model goes to the completed event. Subclasses subscribe to the
 * protected events, and only handlers added before a callback fires receive it.
 */
using UnityEngine;
using System.Collections;

public abstract class APIRequestBase<T> : MonoBehaviour where T : BaseModel, new()
{
	protected event System.Action<T> mOnCompleted;
	protected event System.Action<float> mOnProgressChanged;
	protected event System.Action<string> mOnError;

	protected abstract string getAPI();
	protected virtual bool isSecure()
	{
		return false;
	}
	protected virtual bool withEncrypt()
	{
		return false;
	}
	protected virtual Hashtable getPostParams()
	{
		return null;
	}

	protected virtual void Start()
	{
		HTTP.RequestJson<T>( getAPI(), isSecure(), withEncrypt(), getPostParams(),
			new WWWProgressChanged( progressCallback ),
			new WWWJSONResponce<T>( connectCallback ),
			new WWWFailed( errorCallback )
		);
	}

	private void progressCallback( float progress )
	{
		if( mOnProgressChanged != null ) mOnProgressChanged( progress );
	}

	private void connectCallback( WWW www, T result )
	{
		// The error list is checked first, so a response carrying both errors and maintenance
		// reports only the error.
		if( result.error != null && result.error.Count > 0 )
		{
			Debug.LogError( string.Format( "[{0}] Failed:\n\t{1}: {2}", GetType().Name, result.error[ 0 ], result.error[ 1 ] ) );

			invokeError( result.error[ 0 ] );
		}
		else if( result.maintenance != null && result.maintenance.Count > 0 )
		{
			Debug.LogError( string.Format( "[{0}] Is Maintenance:\n\t{1}: {2}", GetType().Name, result.maintenance[ 0 ], result.maintenance[ 1 ] ) );

			invokeError( result.maintenance[ 0 ] );
		}
		else
		{
			Debug.Log( string.Format( "[{0}] Success:", GetType().Name )
				+ string.Format( "\n{0}", result.Serialize() ) );

			invokeCompleted( result );
		}

		// Destroy runs after the handlers, so they still see a live component. OnDestroy then
		// drops every subscriber.
		Destroy( gameObject );
	}

	private void errorCallback( string errorMessage )
	{
		Debug.LogError( string.Format( "[{0}] Error:\n\t{1}", GetType().Name, errorMessage ) );

		invokeError( errorMessage );

		Destroy( gameObject );
	}

	void OnDestroy()
	{
		// Clearing the events releases the references to subscribers held by this component.
		mOnCompleted = null;
		mOnProgressChanged = null;
		mOnError = null;
	}

	protected void invokeCompleted( T result )
	{
		if( mOnCompleted != null ) mOnCompleted( result );
	}
	protected void invokeError( string error )
	{
		if( mOnError != null ) mOnError( error );
	}
}
