// Stand-in for the Android native plug-in's runtime permissions (PermissionsManager, AN_ManifestPermission,
// AN_GrantPermissionsResult, AN_PermissionState). Nothing is granted until requested; a request grants what it
// asks for and answers on the next frame, unless a test called DenyNextRequest().
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AN_ManifestPermission
{
	GET_ACCOUNTS,
	WRITE_EXTERNAL_STORAGE
}

public enum AN_PermissionState
{
	PERMISSION_GRANTED,
	PERMISSION_DENIED
}

public class AN_GrantPermissionsResult
{
	public Dictionary<AN_ManifestPermission, AN_PermissionState> RequestedPermissionsState = new Dictionary<AN_ManifestPermission, AN_PermissionState>();
}

public class PermissionsManager : SA_Singleton<PermissionsManager>
{
	public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;

	private List<AN_ManifestPermission> granted = new List<AN_ManifestPermission>();
	private bool denyNext = false;

	public static bool IsPermissionGranted(AN_ManifestPermission permission)
	{
		return Instance.granted.Contains(permission);
	}

	// Test-only: the next request is answered with every permission denied.
	public static void DenyNextRequest()
	{
		Instance.denyNext = true;
	}

	public void RequestPermissions(params AN_ManifestPermission[] permissions)
	{
		bool deny = denyNext;
		denyNext = false;
		Debug.Log("Permissions requested: " + string.Join(", ", permissions));

		Engine.Post(() =>
		{
			AN_GrantPermissionsResult result = new AN_GrantPermissionsResult();
			foreach (AN_ManifestPermission p in permissions)
			{
				result.RequestedPermissionsState[p] = deny ? AN_PermissionState.PERMISSION_DENIED : AN_PermissionState.PERMISSION_GRANTED;
				if (!deny && !granted.Contains(p))
					granted.Add(p);
			}
			foreach (Action<AN_GrantPermissionsResult> h in PluginHandlers.Alive(ActionPermissionsRequestCompleted))
				h(result);
		});
	}
}
