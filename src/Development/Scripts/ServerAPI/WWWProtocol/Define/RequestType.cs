/*
 * Request kinds numbered from zero in order: GENERAL 0, IMAGE 1, ASSETBUNDLE 2.
 */
using UnityEngine;

/**
 * Requestの種別
 */
public enum RequestType {
	GENERAL = 0,
	IMAGE,
	ASSETBUNDLE
}
