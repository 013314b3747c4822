/*
 * Shows and hides a loading overlay in answer to the ACTIVE, SHOW and HIDE events. After time_out
 * real seconds it hides itself and broadcasts DELAY_HIDE. The first instance survives scene loads;
 * later instances register no listeners.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
	public enum EVENT
	{
		ACTIVE,
		SHOW,
		HIDE,
		DELAY_HIDE,
	}

	public static bool isActive { get; private set; }

	public GameObject root;

	/// <summary>
	/// Shown longer than this (real seconds), it hides itself and sends DELAY_HIDE: no answer came.
	/// </summary>
	public float time_out = 10f;

	private static LoadingUI instance = null;
	private float show_time = 0f;

	void Awake()
	{
		if (instance != null)
		{
			return;
		}
		instance = this;

		DontDestroyOnLoad(gameObject);

		EventManager.AddListener(EVENT.ACTIVE, Show);
		EventManager.AddListener(EVENT.SHOW, Show);
		EventManager.AddListener(EVENT.HIDE, Hide);

		SetActive(false);
	}

	void Start()
	{
		SetActive(isActive);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			isActive = false;
		}
	}

	void Show()
	{
		// Resetting here gives a repeated SHOW a fresh timeout.
		show_time = 0f;
		SetActive(true);
	}

	void Hide()
	{
		SetActive(false);
	}

	void Update()
	{
		if (isActive == false)
		{
			return;
		}

		// This uses unscaled time, so the timeout still runs when Time.timeScale is zero.
		show_time += Time.unscaledDeltaTime;

		if (show_time >= time_out)
		{
			Hide();
			EventManager.Broadcast(EVENT.DELAY_HIDE);
		}
	}

	void SetActive(bool active)
	{
		isActive = active;

		if (root != null)
		{
			root.SetActive(active);
		}
	}
}
