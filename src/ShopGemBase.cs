/*
 * Describes one gem pack in the shop, with its display price, gem count and kind. It picks the
 * store SKU for the running platform.
 */
using UnityEngine;

public class ShopGemBase 
{
	public enum KIND	{ CASH, FB_LIKE, BANNER, }

	public int ID;
	public string cash =  "$0.99";
	public string Android_ID;
	public string iOS_ID;
	public int gem;
	public KIND kind;

	public string GetSKU()
	{		
		switch(Application.platform)
		{
		case RuntimePlatform.Android:			return Android_ID;
		case RuntimePlatform.IPhonePlayer:		return iOS_ID;
		// Every platform other than iPhone, including the editor, gets the Android SKU.
		default:								return Android_ID;

		}

	}
}
