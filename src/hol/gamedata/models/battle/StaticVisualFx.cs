/*
 * Static definition of a visual effect, serialized with protobuf. It holds emitter names, start
 * and end locations with their bone lists, an offset, radii, beam and fade durations, camera shake
 * settings, and whether the effect follows the character.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.battle
{
	[ProtoContract()]
	public class StaticVisualFx : StaticModel, IHolModel, IStaticVisualFx
	{
		public StaticVisualFx () :
			base()
		{

		}

        [ProtoMember(1)]
        public List<string> Emitters { get; set; }  
						
		[ProtoMember(2)]
		public VisualFxLocation Location { get; set; }
						
		[ProtoMember(3)]
		public List<String> BoneList { get; set; }
						
		[ProtoMember(4)]
		public MMVector3 Offset { get; set; }
						
		/// <summary>
		/// Member number 5 is skipped. Numbers tag fields in serialized data, so existing ones must
		/// stay the same for stored data to read back correctly.
		/// </summary>
		[ProtoMember(6)]
		public Single Radius { get; set; }
						
		[ProtoMember(7)]
		public Boolean RespectCharacterRadius { get; set; }
						
		[ProtoMember(8)]
		public double BeamDurationSeconds { get; set; }
						
		[ProtoMember(9)]
		public double FadeTimeSeconds { get; set; }

	    [ProtoMember(10)]
	    public float AuthorRadius { get; set; }

	    [ProtoMember(11)]
	    public float CameraShakeRadius { get; set; }

	    [ProtoMember(12)]
	    public double CameraShakeDurationSeconds { get; set; }

	    [ProtoMember(13)]
	    public bool FollowsCharacter { get; set; }
        
		[ProtoMember(14)]
		public VisualFxLocation EndLocation { get; set; }
						
		[ProtoMember(15)]
		public List<String> EndLocationBoneList { get; set; }
	}
}
