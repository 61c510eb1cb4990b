// Stands in for the Kamcord gameplay-recording SDK: recording is not available on this device.
public static class Kamcord
{
	public static bool IsEnabled() { return false; }
}

public interface KamcordCustomUICallbackInterface { }
