/*
 * Names the channel kinds; no custom JSON converter is attached here.
 */
namespace mastermind.hol.gamedata.util
{
public enum ChannelType
{
	World,
	Guild,
	Whisper,
	Koh,
}
}
