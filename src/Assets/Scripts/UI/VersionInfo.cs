/*
 * Writes the version string from the Android helper class into the TextMesh, prefixed with "Ver.
 * ", then removes this component.
 */
using UnityEngine;

public class VersionInfo : MonoBehaviour {

	private TextMesh	font;

	void Start()
	{
		font = GetComponent<TextMesh>();
		AndroidJavaClass activityClass = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
		if (activityClass == null) {
			Destroy(this);
			return;
		}
		
		font.text = "Ver. " + activityClass.CallStatic<string>("getVersionInfo");
		
		Destroy(this);
	}

}
