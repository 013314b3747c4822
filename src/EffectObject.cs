using UnityEngine;

public class EffectObject : MonoBehaviour
{
	/// <summary> Seconds left before the effect ends; -1 keeps it until StopEmit. </summary>
	public float liveTime = -1f;

	void Update()
	{
		if (liveTime < 0)
		{
			return;
		}

		liveTime -= Time.deltaTime;

		if (liveTime <= 0)
		{
			StopEmit();
		}
	}

	/// <summary> Stops the effect; with no particles left it is removed at once. </summary>
	public void StopEmit()
	{
		liveTime = -1f;

		if (this == null)
		{
			return;
		}

		Destroy(gameObject);
	}
}
