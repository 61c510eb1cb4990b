/*
 * Request states numbered from WAIT = 0 upward, so DONE is 4 and ERROR_FATAL is 6.
 */
using UnityEngine;

/**
 * リクエストの状態
 */
public enum RequestStatus {
	WAIT = 0,
	INIT,
	CONNECTING,
	TIMEOUT,
	DONE,
	ERROR_UNKNOWN,
	ERROR_FATAL
}
