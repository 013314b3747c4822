/*
 * Receives animation events: SetString forwards a string to CallString when one is set, and
 * SetSound plays the named sound effect, ignoring null or empty names.
 */
using UnityEngine;
using System;

public class AnimationEventListener : MonoBehaviour
{
    public System.Action<string> CallString;

    public void SetString(string str)
	{
		if (CallString != null)
		{
			CallString(str);
		}
	}

	//Animation 에서 효과음을 출력하려고 할 때...
	public void SetSound(string audioName)
	{
		if (string.IsNullOrEmpty(audioName))
			return;
		KiwiDefines.PlaySFX(audioName);
	}
}
