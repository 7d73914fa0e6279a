using System;

namespace mastermind.hol.gamedata.util
{
	/// <summary>
	/// Marks a HolDataModel list as a static table: the interface its models are looked up by
	/// (null: by the list's class) and its table name in a SQLite database.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class HolInterfaceMapping : Attribute
	{
		public HolInterfaceMapping(Type interfaceType, string tableName)
		{
			InterfaceType = interfaceType;
			TableName = tableName;
		}

		public Type InterfaceType { get; set; }

		public string TableName { get; set; }
	}
}
