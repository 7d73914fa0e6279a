/*
 * Protobuf-contract static model with no members of its own; it only ties the type to
 * IStaticPvpFakePlayer and IHolModel.
 */
using System.CodeDom;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.gamedata.models.castles;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.pvp_fake_player
{
	[ProtoContract]
	public class StaticPvpFakePlayer : StaticModel, IStaticPvpFakePlayer, IHolModel
	{
	}
}
