using UnityEngine;

public class AutoController : MonoBehaviour
{
	public enum EVENT
	{
		AUTO_PLAY,
		AUTO_STATUS,
	}

	public UIToggle tg_auto;

	private float time_max = 0.2f;
	private float time = 0f;
	private bool isAuto = false;

	void Start()
	{
		if (tg_auto != null)
		{
			EventDelegate.Add(tg_auto.onChange, OnChangeToggle);
		}
	}

	public void SetTimeMax(float time_max)
	{
		this.time_max = time_max;
	}

	/// <summary>
	/// Turns auto play on or off and tells the game, which sets its speed from it.
	/// </summary>
	public void ChangeAuto(bool is_auto)
	{
		isAuto = is_auto;
		time = 0f;

		if (tg_auto != null)
		{
			tg_auto.value = is_auto;
		}

		EventManager.Broadcast<bool>(EVENT.AUTO_STATUS, is_auto);
	}

	void OnChangeToggle()
	{
		if (tg_auto.value == isAuto)
		{
			return;
		}

		ChangeAuto(tg_auto.value);
	}

	void Update()
	{
		if (isAuto == false || GameManager.isPlaying == false)
		{
			return;
		}

		// Game time: Defines.timeScale is this frame's step (0 while paused).
		time += Defines.timeScale;

		if (time >= time_max)
		{
			time -= time_max;
			EventManager.Broadcast(EVENT.AUTO_PLAY);
		}
	}
}
