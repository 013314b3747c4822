// Stand-in for the native device id bridge: the engine's SystemInfo.deviceUniqueIdentifier (stable per data folder).
using UnityEngine;

public class UniqueID
{
	public static string GetDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
