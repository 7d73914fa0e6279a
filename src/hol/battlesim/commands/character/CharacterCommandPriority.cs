namespace mastermind.hol.battlesim.commands.character
{
	/// <summary>
	/// Ordered from most to least interruptible: a queued command replaces the running one when its
	/// priority is equal or higher.
	/// </summary>
	public enum CharacterCommandPriority
	{
		Cancelable,
		Movement,
		Medium,
		CharacterSkill,
		UserInput,
		Spawn,
		UnCancelable,
		Highest
	}
}
