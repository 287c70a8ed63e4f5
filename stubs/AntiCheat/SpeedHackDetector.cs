// Stands in for the anti-cheat plug-in's speed-hack detector: nothing is watched, Dispose does nothing.
namespace CodeStage.AntiCheat.Detectors
{
	public class SpeedHackDetector
	{
		public static void Dispose() { }
	}
}
