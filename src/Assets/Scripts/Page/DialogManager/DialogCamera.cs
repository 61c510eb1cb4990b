/*
 * Static helpers classify the screen by its exact resolution; the component removes itself on
 * Start.
 */
using UnityEngine;

public class DialogCamera : MonoBehaviour
{
	void Start()
	{
		Destroy(this);
	}

	public static bool IsIOSDeviceTypeiPad()
	{
		var deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPadRetina;
		int width = Screen.width;
		int height = Screen.height;
		// Dimensions are compared in portrait order, so 1136 x 640 becomes 640 x 1136 before
		// matching.
		if (width > height)
		{
			int swap = width;
			width = height;
			height = swap;
		}

		if (width == 320 && height == 480)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPhone;
		}
		else if (width == 640 && height == 960)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPhoneRetina;
		}
		else if (width == 640 && height == 1136)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPhone5;
		}
		else if (width == 768 && height == 1024)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPad;
		}

		// A resolution not matched above keeps the default, so 1536 x 2048 returns true; only the
		// three smaller listed sizes return false.
		return deviceType == TitleEnvironment.IOS_DEVICE_TYPE.iPad || deviceType == TitleEnvironment.IOS_DEVICE_TYPE.iPadRetina;
	}

	public static bool IsIOSDeviceTypeiPadandiPhone4()
	{
		var deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPadRetina;
		int width = Screen.width;
		int height = Screen.height;
		if (width > height)
		{
			int swap = width;
			width = height;
			height = swap;
		}

		// Unlike the method above, 320 x 480 and 640 x 960 map to the same value as 768 x 1024, so
		// 640 x 1136 is the only size that returns false.
		if (width == 320 && height == 480)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPad;
		}
		else if (width == 640 && height == 960)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPad;
		}
		else if (width == 640 && height == 1136)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPhone5;
		}
		else if (width == 768 && height == 1024)
		{
			deviceType = TitleEnvironment.IOS_DEVICE_TYPE.iPad;
		}

		return deviceType == TitleEnvironment.IOS_DEVICE_TYPE.iPad || deviceType == TitleEnvironment.IOS_DEVICE_TYPE.iPadRetina;
	}
}
