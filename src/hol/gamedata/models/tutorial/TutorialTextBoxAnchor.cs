/*
 * Names where a tutorial text box is anchored, serialized through HolEnumConverter.
 */
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.tutorial
{
[ JsonConverter( typeof( HolEnumConverter ) ) ]
public enum TutorialTextBoxAnchor
{
	Center,
	Left,
	Right,
	Top,
	Bottom,
}
}
