using Microsoft.Win32.SafeHandles;

namespace Helper.Tasks
{
	/// <summary>
	/// OneShot fires once, Periodic repeats.
	/// </summary>
	public enum TimerMode { OneShot, Periodic };

	/// <summary>
	/// Minimum and maximum timer periods the system supports.
	/// </summary>
	public struct TimerCaps
	{
		public int periodMin;
		public int periodMax;
	}

}
