/*
 * Error content keyed by Code: title, body, icon, button label, a ButtonFunction with an int
 * target, and a settable Dismissable flag.
 */
using Newtonsoft.Json;

using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.error
{
	public interface IStaticErrorString : IHolModel, IStaticModel
	{
		string BodyText { get; }
		ButtonFunction ButtonFunction { get; }
		int ButtonFunctionTarget { get; }
		string ButtonText { get; }
		string Code { get; }
		bool Dismissable { get; set; }
		string Icon { get; set; }
		string TitleText { get; }
	}
}
