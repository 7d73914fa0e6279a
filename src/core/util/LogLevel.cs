namespace mastermind.core.util
{
	/// <summary>
	/// Ordered by severity: the console shows a message at or above Logger.LogLevel.
	/// </summary>
	public enum LogLevel
	{
		Log,
		Warn,
		Error
	}
}
