// Stand-in for NGUI's UILocalize: sets the UILabel on its object to Localization.Get(key), on start and whenever the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted)
		{
			OnLocalize();
		}
	}

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	public void ChangeKey(string key)
	{
		this.key = key;
		OnLocalize();
	}

	public void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
		{
			label.text = Localization.Get(key);
		}
	}
}
