// Stand-in for the Android native plug-in's AndroidNativeUtility and AN_PackageCheckResult: no other
// application is installed on this device; starting one prints one line.
using System;
using UnityEngine;

public class AN_PackageCheckResult
{
	public bool IsSucceeded;

	public AN_PackageCheckResult(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}
}

public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility>
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

	public void CheckIsPackageInstalled(string packageName)
	{
		Engine.Post(() =>
		{
			foreach (Action<AN_PackageCheckResult> h in PluginHandlers.Alive(OnPackageCheckResult))
				h(new AN_PackageCheckResult(false));
		});
	}

	public void StartApplication(string packageName)
	{
		Debug.Log("Start application " + packageName);
	}
}
