/*
 * Serializable pairing of a PlayFabManager server choice with its title id.
 */
using UnityEngine;

[System.Serializable]
public class PlayFabLink
{
	public PlayFabManager.SERVER server;
	public string titleId = string.Empty;
}
