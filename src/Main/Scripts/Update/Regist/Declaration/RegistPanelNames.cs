/// <summary>
/// Panel names numbered in declaration order from Regist 0 to GoogleLoginIOS 15, so inserting a
/// member shifts every later number.
/// </summary>
public enum RegistPanelNames {
	Regist,
	ZennotecRegist,
	ZennotecRegistStep1,
	ZennotecRegistStep2,
	ZennotecChangePassword,
	ZennotecLogin,
	GoogleRegist,
	GoogleRegistStep1,
	GoogleLogin,
	GoogleSetPassword,
	GoogleChangePassword,
	Wellcome,
	Login,
	ZennotecRegisted,
	GoogleRegisted,
	GoogleLoginIOS
}
