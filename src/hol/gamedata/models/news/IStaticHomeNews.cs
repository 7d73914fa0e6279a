/*
 * Static home news entry with a title, description, image, display order, button text and button
 * function with its target, plus the members of INewableModel and IStaticLimitedModel;
 * NumTimesShown is its only settable member.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.error;
using UnityEngine;

namespace mastermind.hol.gamedata.models.news
{
	public interface IStaticHomeNews : IHolModel, INewableModel, IStaticLimitedModel, IStaticModel
	{
		ButtonFunction ButtonFunction { get; }
		int ButtonFunctionTarget { get; }
		string ButtonText { get; }
		string Description { get; }
		int DisplayOrder { get; }
		string Title { get; }
		string Image { get; }
		int NumTimesShown { get; set; }
	}	
}
