/*
 * Each physics step, shows bg while a banner height is set and hides it otherwise.
 */
using UnityEngine;

public class BannerPos : MonoBehaviour {

	public GameObject bg;

	void FixedUpdate()
	{
		bg.SetActive(KiwiDefines.banner_height != 0);
	}
}
