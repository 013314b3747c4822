/*
 * A key/data pair tagged with the kind of PlayFab operation it belongs to, such as saving, loading
 * or renaming.
 */
using UnityEngine;

public class PlayFabData {
	public string Key;
	public string Data;

	public enum KIND {
		None,
		User_Save,
		User_Load,
		Change_DisplayName,
		Buy_DisplayName,
		Get_Friends
	}
	public KIND Kind;

	public PlayFabData() { }

	public PlayFabData(KIND kind)
	{
		Kind = kind;
	}

}
