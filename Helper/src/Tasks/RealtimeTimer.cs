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

	/// <summary>
	/// Timer with a period in milliseconds that raises Tick once (OneShot) or every period
	/// (Periodic). The winmm timer is Windows-only, so it runs on a System.Threading.Timer.
	/// </summary>
	public sealed class MultimediaTimer : System.IDisposable
	{
		private System.Threading.Timer m_timer;

		public TimerMode Mode { get; set; } = TimerMode.Periodic;

		/// <summary>
		/// Period in milliseconds.
		/// </summary>
		public int Period { get; set; } = 1;

		public bool IsRunning => m_timer != null;

		public event System.EventHandler Tick;

		public void Start()
		{
			if (IsRunning)
				throw new TimerStartException("The timer is already running.");
			if (Period <= 0)
				throw new TimerStartException($"Unable to start the timer with period {Period} ms.");

			var period = Mode == TimerMode.Periodic ? Period : System.Threading.Timeout.Infinite;
			m_timer = new System.Threading.Timer(_ =>
			{
				if (Mode == TimerMode.OneShot)
					Stop();
				Tick?.Invoke(this, System.EventArgs.Empty);
			}, null, Period, period);
		}

		public void Stop()
		{
			System.Threading.Interlocked.Exchange(ref m_timer, null)?.Dispose();
		}

		public void Dispose() => Stop();
	}
}
