// Stand-in for the Android native plug-in's Google Play saved games (GooglePlaySavedGamesManager, GP_Snapshot,
// GP_SnapshotMeta, GP_SpanshotLoadResult, GP_SnapshotConflict): snapshots are kept in memory by name and
// answer on the next frame; there are never conflicts.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GP_SnapshotMeta
{
	public string Description;
	public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
	public string stringData;
}

public class GP_SpanshotLoadResult
{
	public bool IsSucceeded;
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(GP_Snapshot snapshot)
	{
		Snapshot = snapshot;
		IsSucceeded = snapshot != null;
	}
}

public class GP_SnapshotConflict
{
	public GP_Snapshot Snapshot;
	public GP_Snapshot ConflictingSnapshot;

	public void Resolve(GP_Snapshot snapshot)
	{
	}
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SnapshotConflict> ActionConflict;

	private Dictionary<string, GP_Snapshot> snapshots = new Dictionary<string, GP_Snapshot>();

	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
	{
		Debug.Log("Google Play saved games UI " + title);
	}

	public void LoadSpanshotByName(string name)
	{
		GP_Snapshot snapshot;
		snapshots.TryGetValue(name, out snapshot);
		Engine.Post(() =>
		{
			foreach (Action<GP_SpanshotLoadResult> h in PluginHandlers.Alive(ActionGameSaveLoaded))
				h(new GP_SpanshotLoadResult(snapshot));
		});
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
	{
		// Unlike the plug-in, which hands the cover image and played time to Google Play with the
		// snapshot, this stub ignores both and keeps only the description, a millisecond timestamp
		// and the data.
		GP_Snapshot snapshot = new GP_Snapshot();
		snapshot.meta.Description = description;
		snapshot.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		snapshot.stringData = data;
		snapshots[name] = snapshot;

		Engine.Post(() =>
		{
			foreach (Action<GP_SpanshotLoadResult> h in PluginHandlers.Alive(ActionGameSaveResult))
				h(new GP_SpanshotLoadResult(snapshot));
		});
	}
}
