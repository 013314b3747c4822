// Stand-in for NGUI's UIToggle: an on/off value with onChange callbacks; a tap flips it; toggles sharing a group act as tabs.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// The toggle whose onChange is running.
	public static UIToggle current;

	// Non-zero: turning this one on turns off the others of the same group under the same root.
	public int group = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	public bool value
	{
		get { return mValue; }
		set { Set(value); }
	}

	void Set(bool state)
	{
		if (mValue == state)
		{
			return;
		}
		if (state && group != 0)
		{
			foreach (UIToggle other in transform.root.GetComponentsInChildren<UIToggle>(true))
			{
				if (other != this && other.group == group && other.mValue)
				{
					other.Set(false);
				}
			}
		}
		mValue = state;

		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}

	// A tap flips the value; the selected toggle of a group stays on.
	void OnClick()
	{
		if (!enabled)
		{
			return;
		}
		if (group != 0 && mValue)
		{
			return;
		}
		value = !mValue;
	}
}
