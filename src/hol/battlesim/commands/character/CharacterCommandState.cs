namespace mastermind.hol.battlesim.commands.character
{
	/// <summary>
	/// A new command is Waiting (also called Pending) until the controller starts it.
	/// </summary>
	public enum CharacterCommandState
	{
		Waiting = 0,
		Pending = Waiting,
		Executing,
		Complete
	}
}
