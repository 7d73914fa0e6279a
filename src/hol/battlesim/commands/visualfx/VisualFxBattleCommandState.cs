namespace mastermind.hol.battlesim.commands.visualfx
{
	/// <summary>
	/// A command is Started from creation (Start leaves the state as it is) until it stops.
	/// </summary>
	public enum VisualFxBattleCommandState
	{
		Started,
		Completed
	}
}
