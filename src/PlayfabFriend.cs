/*
 * Shapes for a friend request list of PlayFab ids and display names, which PlayFabCenter fills in
 * and sorts by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayfabRequestAddFriendList
{
	public List<PlayfabRequestAddFriendInfo> FriendList = new List<PlayfabRequestAddFriendInfo>();
}
public class PlayfabRequestAddFriendInfo
{
	public string PlayFabId { get; set; }
	public string DisplayName { get; set; }
}
