/**
 * Register種別を管理するEnum
 */
public enum REGISTER_TYPE {
	GUEST = 0,
	/// <summary>
	/// Values are explicit and skip 1, so casting 1 yields an unnamed value.
	/// </summary>
	FACEBOOK = 2,
	ZENNOTEC = 3,
	GOOGLE = 4
}
