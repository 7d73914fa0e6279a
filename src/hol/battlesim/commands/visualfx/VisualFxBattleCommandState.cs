namespace mastermind.hol.battlesim.commands.visualfx
{
	public enum VisualFxBattleCommandState
	{
		None,
		Started,
		Completed
	}
}
