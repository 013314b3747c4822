/*
 * While auto-login is on and no login is active, counts down each frame and calls PlayFabManager's
 * first login every updateTime seconds.
 */
using UnityEngine;

public class PlayFabAutoLogin : MonoBehaviour
{
	public static bool isAutoLogin = false;
	public float updateTime = 60.0f;

	float time = 60.0f;

	void Update()
	{
		if(!IsCheck())
		{
			return;
		}

		time -= Time.deltaTime;
		if(time < 0)
		{
			time = updateTime;
			PlayFabManager.Instance.LoginFirst();
		}
	}

	bool IsCheck()
	{
		if(!isAutoLogin)
		{
			return false;
		}

		if(PlayFabManager.Instance.IsLogin)
		{
			return false;
		}

		return true;
	}
}
