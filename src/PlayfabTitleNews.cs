/*
 * Display settings for one news item: a show value, locale and platform fields that default to
 * "Global", a user id and a URL.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class PlayfabTitleNews
{
	public int Show;
	public string Locale = "Global";
	public string Platform = "Global";
	public string UserId = string.Empty;
	public string URL = string.Empty;
}
