/*
 * A plain holder for a single double, currentTime.
 */
using UnityEngine;

public class PlayFabTime
{
	public double currentTime;
}
