/*
 * Request shape for updating a player's data: target id, key/value data to write, keys to remove
 * and an optional permission.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerUpdateUserDataRequest
{
	public string PlayFabId { get; set; }
	public Dictionary<string, string> Data { get; set; }
	public List<string> KeysToRemove { get; set; }
	public PlayFab.ClientModels.UserDataPermission? Permission { get; set; }
}
