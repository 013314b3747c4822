/*
 * Connects EventManager permission events to PermissionsManager. A check request is answered at
 * once with a PERMISSION_CHECK_RESULT broadcast. Each request event adds its permission to a
 * pending list and sends the whole list. The list is emptied when PermissionsManager reports that
 * the request has completed.
 */
using UnityEngine;
using System.Collections.Generic;

public class KiwiAOS_Permissions : MonoBehaviour {
	//--------------------------------------
	// ENUMS
	//--------------------------------------

	public enum REQUEST_EVENT {
		PERMISSION_CHECK, PERMISSION_REQUEST
	}

	public enum RESPONSE_EVENT {
		PERMISSION_REQUEST_RESULT, PERMISSION_CHECK_RESULT
	}

	//--------------------------------------
	// PROPERITES
	//--------------------------------------

	private List<AN_ManifestPermission> need_pemissions = new List<AN_ManifestPermission>();

	//--------------------------------------
	// Unity event
	//--------------------------------------

	void Start () {
		EventManager.AddListener<AN_ManifestPermission> (REQUEST_EVENT.PERMISSION_CHECK, CheckPermission);
		EventManager.AddListener<AN_ManifestPermission> (REQUEST_EVENT.PERMISSION_REQUEST, RequestPermission);
		PermissionsManager.ActionPermissionsRequestCompleted += ActionPermissionsRequestCompleted;
	}

	//--------------------------------------
	// GET / SET
	//--------------------------------------

	// 권한 요청 
	void ActionPermissionsRequestCompleted(AN_GrantPermissionsResult result) {
		// Broadcasts one PERMISSION_REQUEST_RESULT per entry in the result, e.g. two bools for a
		// two-permission request, and listeners cannot tell which permission each bool belongs to.
		foreach(KeyValuePair<AN_ManifestPermission, AN_PermissionState> pair in result.RequestedPermissionsState) {
			if(pair.Value == AN_PermissionState.PERMISSION_GRANTED) {
				EventManager.Broadcast (RESPONSE_EVENT.PERMISSION_REQUEST_RESULT, true);
			} else {
				EventManager.Broadcast (RESPONSE_EVENT.PERMISSION_REQUEST_RESULT, false);
			}
		}
		// Emptied after every completion whatever the states, so a denied permission has to be
		// requested again.
		need_pemissions.Clear();
	}

	void RequestPermission(AN_ManifestPermission permission) {
		// The Contains check keeps the same permission from appearing twice in one batch.
		if(!need_pemissions.Contains(permission)) {			
			need_pemissions.Add(permission);
		}

		PermissionsManager.instance.RequestPermissions(need_pemissions.ToArray());
	}

	void CheckPermission(AN_ManifestPermission permission) {
		bool result = PermissionsManager.IsPermissionGranted (permission);
		EventManager.Broadcast (RESPONSE_EVENT.PERMISSION_CHECK_RESULT, result);
	}
}
