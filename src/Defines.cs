using System;
using UnityEngine;

public static class Defines
{
	private static float speed = 1f;

	/// <summary>
	/// Set as the game speed (0 pauses, 1 normal, 3 booster ...). Read, it is this frame's step of
	/// game time: Time.deltaTime times that speed, which the timers and effects add every frame.
	/// </summary>
	public static float timeScale
	{
		get { return Time.deltaTime * speed; }
		set { speed = value; }
	}

	/// <summary> [0] minutes, seconds; [1] hours, minutes, seconds; [2] days, hours, minutes. </summary>
	public static string[] TimeFormat =
	{
		"{0:D2}:{1:D2}",
		"{0:D2}:{1:D2}:{2:D2}",
		"{0}d {1:D2}:{2:D2}",
	};

	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary> Now, in UTC seconds since 1970. </summary>
	public static double GetTimeNow()
	{
		return (DateTime.UtcNow - epoch).TotalSeconds;
	}

	/// <summary> The UTC date of a time in seconds since 1970. </summary>
	public static DateTime GetTimeNowUTC(double time)
	{
		return epoch.AddSeconds(time);
	}

	public static TimeSpan GetRemainTime(float time)
	{
		if (time < 0)
			time = 0;

		return TimeSpan.FromSeconds(time);
	}

	/// <summary> 1234567 -> "1,234,567" </summary>
	public static string ReplacePrice(long price)
	{
		return string.Format("{0:#,##0}", price);
	}

	public static string ReplacePrice(float price)
	{
		return ReplacePrice((long)price);
	}

	/// <summary> Wraps the value in an NGUI colour tag: "[hex]value[-]". </summary>
	public static string HexToString(object value, string hex)
	{
		return string.Format("[{0}]{1}[-]", hex, value);
	}

	public static void ColorLabel(UILabel label, string hex)
	{
		if (label == null)
			return;

		label.color = NGUIMath.HexToColor(Convert.ToUInt32(hex + "FF", 16));
	}
}
