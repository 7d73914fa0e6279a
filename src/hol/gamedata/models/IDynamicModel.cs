/*
 * Exposes a model's values through string keys, and Json.NET serializes it through
 * HolDynamicModelConverter.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models
{
	[JsonConverter( typeof( HolDynamicModelConverter ) )]
	public interface IDynamicModel
	{
		List<string> Keys { get; }

		object ValueForKey( string key );
		void SetValueForKey( string key, object value );

	}
}
