using System.Collections.Generic;
using UnityEngine;

/**
 * 全てのリクエストが完了した時のデリゲート
 */
public delegate void WWWAllRequestCompleted( List<WWW> results );

/**
 * 全てのリクエストが完了した時のデリゲート
 */
public delegate void WWWAllRequestCompleted<T>( List<T> results );
