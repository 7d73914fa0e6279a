/*
 * Lists the kinds of tutorial step; Json.NET reads and writes these values through
 * HolEnumConverter.
 */
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.tutorial
{
[ JsonConverter( typeof( HolEnumConverter ) ) ]
public enum TutorialStepType
{
	AnywhereTap,
	ButtonTap,
	CharacterTap,
	GroundTap,
	Popup,
	PopupClose,
	MoveTap,
	BattleReady,
	BattleComplete,
	ServerComplete,
	TownTap,
	OptionalTap,
}
}
