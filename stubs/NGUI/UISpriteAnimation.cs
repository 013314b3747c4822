// Stand-in for NGUI's UISpriteAnimation (with this project's Finish callback): there are no atlas frames, so a
// one-shot animation (loop off) lasts 0.5 s of game time, then calls Finish with its object.
using System;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	const float OneShotLength = 0.5f;

	public bool loop = true;
	public Action<GameObject> Finish;

	bool mPlaying = true;
	float mElapsed = 0f;

	public void Play()
	{
		mPlaying = true;
		mElapsed = 0f;
	}

	void Update()
	{
		if (!mPlaying || loop)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		if (mElapsed >= OneShotLength)
		{
			mPlaying = false;
			if (Finish != null)
			{
				Finish(gameObject);
			}
		}
	}
}
