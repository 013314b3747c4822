// Stand-in for Anti-Cheat Toolkit's SpeedHackDetector: nothing here detects a speed hack, so the callback never fires.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		public static void StartDetection(Action callback)
		{
		}
	}
}
