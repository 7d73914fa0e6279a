/*
 * Static tutorial step data: a prerequisite type and id, reset steps, arrow, target and text box
 * placement, text, completion delay, target object name and step type. It also carries flags for
 * last step, skip-if-complete, input blocking and once per session. Two enums read through
 * HolEnumConverter define the prerequisite kinds and the arrow directions.
 */
using UnityEngine;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.tutorial
{
	public interface IStaticTutorial : IHolModel, IStaticModel
	{
		TutorialPrereqType PrereqType { get; }
		int PrereqId { get; }

		float Radius { get; }
		int ResetStep { get; }
		List<int> ResetStepChain { get; }

		TutorialArrowDirection ArrowDirection { get; }
		mastermind.core.util.MMVector2 ArrowOffset { get; }

		mastermind.core.util.MMVector3 TargetOffset { get; }

		TutorialTextBoxAnchor TextBoxAnchor { get; }
		mastermind.core.util.MMVector2 TextOffset { get; }

		string Text { get; }

		double CompletionDelaySeconds { get; }
		string TargetGameobjectName { get; }
		TutorialStepType Type { get; }

		bool IsLastStep { get; }
		bool SkipIfComplete { get; }

		StaticTutorialPrereqRef PrereqConditions { get; }

		bool BlockInput { get; }
		bool OncePerSession { get; }
	}

	[JsonConverter(typeof(HolEnumConverter))]
	public enum TutorialPrereqType
	{
		/// <summary>
		/// Implicit values run from 0 to 3, so NewPlayer is 0 and also the default.
		/// </summary>
		NewPlayer, Tutorial, Enhanceable, Evolvable
	}

	[JsonConverter(typeof(HolEnumConverter))]
	public enum TutorialArrowDirection
	{
		/// <summary>
		/// None is 0, so it is the default when no direction is set.
		/// </summary>
		None,
		Left,
		Right,
		Up,
		Down
	}
}
