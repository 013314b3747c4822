// Stand-in for Anti-Cheat Toolkit's SpeedHackDetector: StartDetection keeps the callback and nothing fires it on its own;
// Detect() fires it (for tests).
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		static Action detected;

		public static void StartDetection(Action callback)
		{
			detected = callback;
		}

		public static void Detect()
		{
			if (detected != null)
				detected();
		}
	}
}
