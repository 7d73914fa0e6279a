namespace mastermind.core.util
{
	/// <summary>
	/// Sent to the server by name.
	/// </summary>
	public enum ServerLogType
	{
		CLIENT_LOG,
		CLIENT_WARN,
		CLIENT_ERROR,
		CLIENT_TUTORIAL
	}
}
