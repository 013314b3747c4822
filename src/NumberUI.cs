using UnityEngine;

public class NumberUI : MonoBehaviour
{
	/// <summary> Seconds (real time) the label takes to count to a new value. </summary>
	public float duration = 0.5f;

	private UILabel label;
	private long target = 0;
	private long from = 0;
	private long current = 0;
	private float time = 0f;

	void Awake()
	{
		SetLabel();
	}

	public void Initialize()
	{
		holdvalue = 0;
	}

	/// <summary> The number it counts to. Setting it starts the count from the shown number. </summary>
	public long value
	{
		get { return target; }
		set
		{
			from = current;
			target = value;
			time = 0f;
		}
	}

	/// <summary> Shows the number at once, without counting. </summary>
	public long holdvalue
	{
		set
		{
			from = value;
			target = value;
			current = value;
			time = duration;
			SetLabel();
		}
	}

	void Update()
	{
		if (current == target)
		{
			return;
		}

		time += Time.unscaledDeltaTime;

		if (time >= duration)
		{
			current = target;
		}
		else
		{
			current = from + (long)((target - from) * (double)(time / duration));
		}

		SetLabel();
	}

	void SetLabel()
	{
		if (label == null)
		{
			label = NGUITools.AddMissingComponent<UILabel>(gameObject);
		}

		label.text = string.Format("{0:#,##0}", current);
	}
}
