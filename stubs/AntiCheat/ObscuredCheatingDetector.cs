// Stand-in for Anti-Cheat Toolkit's ObscuredCheatingDetector: the obscured types here hold plain values with no
// tampering check, so the callback never fires.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		public static void StartDetection(Action callback)
		{
		}
	}
}
