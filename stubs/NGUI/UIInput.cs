// Stand-in for NGUI's UIInput: a text field; Submit() runs onSubmit (the host's `type` sets value, then submits).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input whose onSubmit is running.
	public static UIInput current;

	// The label showing the text, if any.
	public UILabel label;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null)
			{
				label.text = mValue;
			}
		}
	}

	public void Submit()
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = before;
	}
}
